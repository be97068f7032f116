/*
 * GPI spawn data tree built like the level tree: difficulties own groups, groups own sections, and
 * each section has a prefab from GPI_PATH, a position mask and a list of labels. Groups and
 * sections hold a current weight bounded by a maximum, along with start, gain and reduction
 * values. Each Copy deep-copies the tree below it and points the copies' back-links at the new
 * parents. GeneratorContainer.Refresh restores those back-links after loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AdvancedInspector;

[Serializable]
[AdvancedInspector]
/// A specific GPI Difficulty, containing its description and the spawning level
public class GPIDifficulty : NameableObject
{
	/// <summary>
	/// Not serialized; GeneratorContainer sets it on Refresh, and Copy shares it with the copy.
	/// </summary>
	private GeneratorContainer container;
	[SerializeField] private float startSpawn;
	[SerializeField] private float stopSpawn;
	[SerializeField] private bool ignore = false;
	[SerializeField] private List<GPIGroup> groups = new List<GPIGroup>();
	
	public GPIDifficulty(string name) { Name = name; }
	
	public GeneratorContainer Container
	{
		get { return container; }
		set { container = value; }
	}
	
	public List<GPIGroup> Groups {get {return groups;} }
	[Inspect] public float StartSpawn { get { return startSpawn; } set { startSpawn = value; } }
	[Inspect] public float StopSpawn { get { return stopSpawn; } set { stopSpawn = value; } }
	[Inspect] public bool Ignore { get { return ignore; } set { ignore = value; } }
	
	/// <summary>
	/// Groups are deep copies whose Difficulty points at the new instance, while the container
	/// reference is shared.
	/// </summary>
	public GPIDifficulty Copy()
	{
		GPIDifficulty lc = new GPIDifficulty(Name);
		lc.StartSpawn = this.StartSpawn;
		lc.StopSpawn = this.StopSpawn;
		lc.Ignore = this.Ignore;
		lc.Container = this.Container;
		foreach(GPIGroup g in Groups)
		{
			GPIGroup ng = g.Copy();
			ng.Difficulty = lc;
			lc.Groups.Add(ng);
		}
		return lc;
	}
}

[Serializable]
[AdvancedInspector]
/// Contains a Group of GPISections
public class GPIGroup : NameableObject
{
	[NonSerialized] private GPIDifficulty difficulty;
	[SerializeField] private List<GPISection> sections = new List<GPISection>();
	/// <summary>
	/// Runtime-only current weight; InitWeight sets it from StartWeight.
	/// </summary>
	private float weight = 1f;
	[SerializeField] private float startWeight = 1f;
	[SerializeField] private float maxWeight = 1f;
	[SerializeField] private float weightReduction = 1f;
	[SerializeField] private float weightGain = 1f;
	
	public GPIGroup(string name) { Name = name; }
	
	public GPIDifficulty Difficulty
	{
		get { return difficulty; }
		set { difficulty = value; }
	}
	
	public List<GPISection> Sections {get {return sections;} }
	/// <summary>
	/// float.MinValue leaves MaxWeight as the only bound: with a maximum of 2, setting 5 stores 2.
	/// </summary>
	[Descriptor(Name = "Current Weight"), Inspect, ReadOnly] public float Weight { get { return weight; } set { weight = Mathf.Clamp( value, float.MinValue, MaxWeight); } }
	[Descriptor(Name = "Start Weight"), Inspect] public float StartWeight { get { return startWeight; } set { startWeight = value; } }
	[Descriptor(Name = "Maximum Weight"), Inspect] public float MaxWeight { get { return maxWeight; } set { maxWeight = Mathf.Clamp(value, 0, float.MaxValue); } }
	[Descriptor(Name = "Weight Reduction on Spawn"), Inspect] public float WeightReduction { get { return weightReduction; } set { weightReduction = Mathf.Clamp(value,0,float.MaxValue); } }
	[Descriptor(Name = "Weight Gain per Spawn"), Inspect] public float WeightGain {get { return weightGain; } set { weightGain = Mathf.Clamp(value,0,float.MaxValue); } }
	
	/// <summary>
	/// MaxWeight is set before Weight, so a weight of 3 under a maximum of 4 is not clamped to the
	/// default maximum of 1. The caller sets Difficulty on the result.
	/// </summary>
	public GPIGroup Copy()
	{
		GPIGroup lg = new GPIGroup(Name);
		lg.MaxWeight = this.MaxWeight;
		lg.StartWeight = this.StartWeight;
		lg.Weight = this.Weight;
		lg.WeightGain = this.WeightGain;
		lg.WeightReduction = this.WeightReduction;
		foreach(GPISection s in Sections)
		{
			GPISection ns = s.Copy();
			ns.Group = lg;
			lg.Sections.Add(ns);
		}
		return lg;
	}
}

[Serializable]
[AdvancedInspector]
public class GPISection : NameableObject, IDataChanged
{
	[NonSerialized] private GPIGroup group;
	/// <summary>
	/// Unlike the other weight values, the WeightGain setter here does not clamp, so negative gains
	/// are kept.
	/// </summary>
	[UnityEngine.SerializeField] private float weightGain;
	[SerializeField] private GameObject prefab;
	
	/// <summary>
	/// Shown as a flag mask, so several positions can be combined.
	/// </summary>
	[Inspect, Descriptor(Name = "Position"), MaskedEnum] public GPIPositionFlag position = GPIPositionFlag.Middle;
	
	
	[Inspect, Descriptor(Name = "Is Mirrorable")] public bool isMirrorable = false;
	
	private float weight = 1f;
	
	[SerializeField] private float startWeight = 1f;
	[SerializeField] private float maxWeight = 1f;
	[SerializeField] private float weightReduction = 1f;
	[SerializeField] private List<string> labels = new List<string>();
	[Inspect] public bool isolate = false;
	[Inspect] public bool canBeAdvanced = true;
	
	public GPISection(string name)
	{
		Name = name;
		canBeAdvanced = true;
	}
	
	public GPIGroup Group
	{
		get { return group; }
		set { group = value; }
	}
	
	
	[Descriptor(Name = "Current Weight"), Inspect, ReadOnly] public float Weight { get { return weight; } set { weight = Mathf.Clamp( value, float.MinValue, MaxWeight); } }
	[Descriptor(Name = "Start Weight"), Inspect] public float StartWeight { get { return startWeight; } set { startWeight = value; } }
	[Descriptor(Name = "Maximum Weight"), Inspect] public float MaxWeight { get { return maxWeight; } set { maxWeight = Mathf.Clamp(value, 0, float.MaxValue); } }
	[Descriptor(Name = "Weight Reduction on Spawn"), Inspect] public float WeightReduction { get { return weightReduction; } set { weightReduction = Mathf.Clamp(value,0,float.MaxValue); } }
	[Descriptor(Name = "Weight Gain per Spawn"), Inspect] public float WeightGain { get { return weightGain; } set { weightGain = value; } }
	[Inspect] public GameObject Prefab {get { return prefab; } }
	[Inspect, Restrict("GetPrefabs", true)] public GameObject ExistingPrefab 
	{ 
		get 
		{ 
			return prefab; 
		} 
		set 
		{ 
			prefab = value; 
		}
	}
	
	/// <summary>
	/// Cache of GPI prefab choices shared by every GPI section and kept apart from the level
	/// sections' cache.
	/// </summary>
	public static List<object> prefabs;
	
	/// <summary>
	/// Loads the GameObjects under GPI_PATH once. The leading null lets the picker clear the prefab
	/// and keeps Count above zero, so the list is never reloaded.
	/// </summary>
	public List<object> GetPrefabs()
	{
		if(prefabs != null && prefabs.Count > 0) return prefabs;
		prefabs = new List<object>();
		prefabs.Add(null);
		foreach(UnityEngine.Object o in Resources.LoadAll(GeneratorContainer.GPI_PATH))
		{
			if(o is GameObject)
				prefabs.Add(o);
		}
		return prefabs;
	}
	
	
	/// <summary>
	/// Available labels
	/// </summary>
	[Inspect] public List<string> Labels 
	{
		get { return labels; }
		set  { labels = value; }
	}
	
	/// <summary>
	/// Add a label
	/// </summary>
	[Inspect, Restrict("GetLabels")] 
	public string ExistingLabels
	{
		// The getter always returns empty, so the picker rests on the blank entry; picking a label
		// adds it once and raises OnDataChanged, while blank or duplicate picks change nothing.
		get { return string.Empty; }
		set 
		{ 			
			if(value != string.Empty && !labels.Contains(value)) 
			{
				labels.Add(value);
				if(this.OnDataChanged != null) this.OnDataChanged();
			}
		}
	}
	
	/// <summary>
	/// Refreshes the container so its section list is current, then offers each distinct
	/// level-section label once along with the blank entry. Sorting puts the blank first. Group,
	/// Difficulty and Container must be set.
	/// </summary>
	public List<object> GetLabels()
	{
		List<object> ols = new List<object>();
		ols.Add(string.Empty);
		
		this.Group.Difficulty.Container.Refresh();		
		foreach(LevelSection ls in this.Group.Difficulty.Container.LevelSections)
		{
			if(!ols.Contains(ls.Label))
				ols.Add(ls.Label);
		}
		ols.Sort();
		return ols;
	}
	
	
	public event GenericEventHandler OnDataChanged;
	
	public void DataChanged() {}
	
	public GPISection Copy()
	{
		GPISection ls = new GPISection(Name);
		// The labels go into a new list, so editing the copy's labels leaves the original
		// untouched.
		ls.Labels = Labels.ToList();
		ls.isMirrorable = isMirrorable;
		ls.MaxWeight = MaxWeight;
		ls.position = position;
		// prefab and startWeight are written directly, and MaxWeight comes before Weight so the
		// weight is clamped against the copied maximum. The caller sets Group.
		ls.prefab = prefab;
		ls.startWeight = startWeight;
		ls.Weight = Weight;
		ls.WeightGain = WeightGain;
		ls.WeightReduction = WeightReduction;
		ls.isolate = isolate;
		ls.canBeAdvanced = canBeAdvanced;
		return ls;
	}
}
