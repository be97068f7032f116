/*
 * Asset that owns the level and GPI difficulty trees (difficulty, group, section) and builds
 * runtime state from them. Refresh first gives each child a back-link to its parent, which
 * serialization does not keep, then flattens all sections into the LevelSections and GPISections
 * arrays. Start also resets every current weight to its start weight. Until Refresh runs, loaded
 * groups and sections have null back-links.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using AdvancedInspector;

/// Holds the generator data.
[AdvancedInspector]
public class GeneratorContainer : ScriptableObject
{	
	/// <summary>
	/// Resources folder prefixes: the section classes load their prefab choices with
	/// Resources.LoadAll on ENV_PATH and GPI_PATH.
	/// </summary>
	public const string GENERATOR_PATH = "Generator/";
	public const string ENV_PATH = "Environment/";
	public const string GPI_PATH = "GPI/";
	
	[SerializeField] private List<LevelDifficulty> levelDifficulties = new List<LevelDifficulty>();
	[Inspect] public List<LevelDifficulty> LevelDifficulties {get { return levelDifficulties; } }

	[SerializeField] private List<GPIDifficulty> gpiDifficulties = new List<GPIDifficulty>();
	[Inspect] public List<GPIDifficulty> GPIDifficulties {get { return gpiDifficulties; } }

	
	/// <summary>
	/// Rebuilt in full by GatherData and empty until the first Refresh.
	/// </summary>
	private LevelSection[] levelSections = new LevelSection[0];
	public LevelSection[] LevelSections {get { return levelSections; } }
	
	private GPISection[] gpiSections = new GPISection[0];
	public GPISection[] GPISections {get { return gpiSections; } }

	
	public void Start()
	{
		Refresh();
		InitWeight();
	}
	
	public void Refresh()
	{
		PropagateHierarchy();
		GatherData();
	}
	
	private void PropagateHierarchy()
	{
		foreach(LevelDifficulty ld in levelDifficulties)
		{
			ld.Container = this;
			foreach(LevelGroup lg in ld.Groups)
			{
				lg.Difficulty = ld;
				foreach(LevelSection ls in lg.Sections)
					ls.Group = lg;
			}
		}
		
		foreach(GPIDifficulty gd in gpiDifficulties)
		{
			gd.Container = this;
			foreach(GPIGroup gg in gd.Groups)
			{
				gg.Difficulty = gd;
				foreach(GPISection gs in gg.Sections)
					gs.Group = gg;
			}
		}
	}
	
	private void GatherData()
	{
		List<LevelSection> ls = new List<LevelSection>();
		
		foreach(LevelDifficulty ld in levelDifficulties)
		{
			foreach(LevelGroup lg in ld.Groups)
			{
				ls.AddRange(lg.Sections);
			}
		}
		
		levelSections = ls.ToArray();
		
		List<GPISection> gs = new List<GPISection>();
		
		foreach(GPIDifficulty gd in gpiDifficulties)
		{
			foreach(GPIGroup gg in gd.Groups)
			{
				gs.AddRange(gg.Sections);
			}
		}
		
		gpiSections = gs.ToArray();
	}
	
	/// <summary>
	/// The Weight setters clamp to MaxWeight, so a start weight of 3 with a maximum of 2 begins at
	/// 2.
	/// </summary>
	private void InitWeight()
	{
		foreach(LevelDifficulty ld in levelDifficulties)
		{
			foreach(LevelGroup lg in ld.Groups)
			{
				lg.Weight = lg.StartWeight;
				foreach(LevelSection ls in lg.Sections)
				{
					ls.Weight = ls.StartWeight;
				}
			}
		}
		
		foreach(GPIDifficulty gd in gpiDifficulties)
		{
			foreach(GPIGroup gg in gd.Groups)
			{
				gg.Weight = gg.StartWeight;
				foreach(GPISection gs in gg.Sections)
				{
					gs.Weight = gs.StartWeight;
				}
			}
		}
	}
}
