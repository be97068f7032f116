/*
 * Level-generation data tree: difficulties own groups, groups own sections, and each section
 * points at an environment prefab and carries one label. Groups and sections keep a current weight
 * bounded by a maximum, along with start, gain and reduction values, and the inspector offers
 * prefab and label pickers. Each Copy deep-copies the tree below it and rewires the copies'
 * back-links. NameableObject supplies the shared name, open flag and rename event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AdvancedInspector;

[Serializable]
[AdvancedInspector]
/// A specific level difficulty, containing its description and the spawning level
public class LevelDifficulty : NameableObject
{
	/// <summary>
	/// Not serialized; GeneratorContainer.PropagateHierarchy sets it again on each Refresh.
	/// </summary>
	private GeneratorContainer container;
	
	[SerializeField] private float startSpawn;
	[SerializeField] private float stopSpawn;
	[SerializeField] private bool ignore = false;
	
	/// <summary>
	/// The inspector shows each of these flags only while the other is unset, so it never offers
	/// both at once.
	/// </summary>
	[Inspect("IsNotLastSpawn")] public bool firstSpawn = false;
	[Inspect("IsNotFirstSpawn")] public bool lastSpawn = false;
	
	[SerializeField] private List<LevelGroup> groups = new List<LevelGroup>();
	
	public LevelDifficulty(string name) { Name = name; }
	
	public GeneratorContainer Container
	{
		get { return container; }
		set { container = value; }
	}
	
	public List<LevelGroup> Groups {get {return groups;} }
	
	public bool IsNotFirstSpawn() {return !firstSpawn; }
	public bool IsNotLastSpawn() {return !lastSpawn; }
	public bool IsNotLastAndFirstSpawn() {return !lastSpawn && !firstSpawn; }
	
	/// <summary>
	/// The spawn range is hidden once either first or last spawn is set.
	/// </summary>
	[Inspect("IsNotLastAndFirstSpawn")] 
	public float StartSpawn { get { return startSpawn; } set { startSpawn = value; } }
	
	[Inspect("IsNotLastAndFirstSpawn")] 
	public float StopSpawn { get { return stopSpawn; } set { stopSpawn = value; } }
	
	[Inspect] 
	public bool Ignore { get { return ignore; } set { ignore = value; } }
	
	/// <summary>
	/// Container is shared with the original, not copied. Groups are deep copies whose Difficulty
	/// points at the new instance.
	/// </summary>
	public LevelDifficulty Copy()
	{
		LevelDifficulty lc = new LevelDifficulty(Name);
		lc.StartSpawn = this.StartSpawn;
		lc.StopSpawn = this.StopSpawn;
		lc.Ignore = this.Ignore;
		lc.firstSpawn = this.firstSpawn;
		lc.lastSpawn = this.lastSpawn;
		lc.Container = this.Container;
		foreach(LevelGroup g in Groups)
		{
			LevelGroup ng = g.Copy();
			ng.Difficulty = lc;
			lc.Groups.Add(ng);
		}
		return lc;
	}
}

[Serializable]
[AdvancedInspector]
/// Contains a Group of LevelSections
public class LevelGroup : NameableObject
{
	/// <summary>
	/// Back-link to the owning difficulty, excluded from serialization and restored by the
	/// container.
	/// </summary>
	[NonSerialized] private LevelDifficulty difficulty;
	[SerializeField] private List<LevelSection> sections = new List<LevelSection>();
	/// <summary>
	/// Runtime-only current weight; it is 1 until InitWeight sets it from StartWeight.
	/// </summary>
	private float weight = 1f;
	[SerializeField] private float startWeight = 1f;
	[SerializeField] private float maxWeight = 1f;
	[SerializeField] private float weightReduction = 1f;
	[SerializeField] private float weightGain = 1f;
	
	public LevelGroup(string name) { Name = name; }
	
	public LevelDifficulty Difficulty
	{
		get { return difficulty; }
		set { difficulty = value; }
	}
	
	public List<LevelSection> Sections {get {return sections;} }
	/// <summary>
	/// float.MinValue is the lowest float, so only the upper bound applies: with MaxWeight 2,
	/// setting 5 stores 2 and setting -3 stores -3.
	/// </summary>
	[Descriptor(Name = "Current Weight"), Inspect, ReadOnly] public float Weight { get { return weight; } set { weight = Mathf.Clamp( value, float.MinValue, MaxWeight); } }
	[Descriptor(Name = "Start Weight"), Inspect] public float StartWeight { get { return startWeight; } set { startWeight = value; } }
	[Descriptor(Name = "Maximum Weight"), Inspect] public float MaxWeight { get { return maxWeight; } set { maxWeight = Mathf.Clamp(value, 0, float.MaxValue); } }
	[Descriptor(Name = "Weight Reduction on Spawn"), Inspect] public float WeightReduction { get { return weightReduction; } set { weightReduction = Mathf.Clamp(value,0,float.MaxValue); } }
	[Descriptor(Name = "Weight Gain per Spawn"), Inspect] public float WeightGain {get { return weightGain; } set { weightGain = Mathf.Clamp(value,0,float.MaxValue); } }
	
	/// <summary>
	/// MaxWeight is copied before Weight so the weight is clamped against the copied maximum. With
	/// a maximum of 4 and a weight of 3, copying the weight first would clamp it to the default
	/// maximum of 1.
	/// </summary>
	public LevelGroup Copy()
	{
		LevelGroup lg = new LevelGroup(Name);
		lg.MaxWeight = this.MaxWeight;
		lg.StartWeight = this.StartWeight;
		lg.Weight = this.Weight;
		lg.WeightGain = this.WeightGain;
		lg.WeightReduction = this.WeightReduction;
		foreach(LevelSection s in Sections)
		{
			LevelSection ns = s.Copy();
			ns.Group = lg;
			lg.Sections.Add(ns);
		}
		return lg;
	}
}

[Serializable]
[AdvancedInspector]
public class LevelSection : NameableObject
{
	/// <summary>
	/// Back-link set by the container or by LevelGroup.Copy, and null until one of them runs.
	/// </summary>
	[NonSerialized] private LevelGroup group;
	
	[SerializeField] private GameObject prefab;
	
	/// <summary>
	/// Cache of prefab choices shared by all level sections and built once by GetPrefabs.
	/// </summary>
	public static List<object> prefabs;
	
	private float weight = 1f;
	
	[SerializeField] private float startWeight = 1f;
	[SerializeField] private float maxWeight = 1f;
	[SerializeField] private float weightReduction = 1f;
	[SerializeField] private float weightGain = 1f;
	
	[Inspect] public bool isMirrorable = true;
	
	[SerializeField] private string label = string.Empty;
	
	public LevelSection(string name)
	{
		Name = name;
	}
	
	public LevelGroup Group
	{
		get { return group; }
		set { group = value; }
	}
	
	
	[Inspect, ReadOnly, Descriptor(Name = "Current Weight")] 
	public float Weight 
	{
		get 
		{
			return weight; 
		}
		set 
		{
			weight = Mathf.Clamp( value, float.MinValue, MaxWeight); 
		}
	}
	[Inspect, Descriptor(Name = "Start Weight")] public float StartWeight { get { return startWeight; } set { startWeight = value; } }
	[Inspect, Descriptor(Name = "Maximum Weight")] public float MaxWeight { get { return maxWeight; } set { maxWeight = Mathf.Clamp(value, 0, float.MaxValue); } }
	[Inspect, Descriptor(Name = "Weight Reduction on Spawn")] public float WeightReduction { get { return weightReduction; } set { weightReduction = Mathf.Clamp(value,0,float.MaxValue); } }
	[Inspect, Descriptor(Name = "Weight Gain per Spawn")] public float WeightGain { get { return weightGain; } set { weightGain = Mathf.Clamp(value,0,float.MaxValue); } }
	[Inspect] public GameObject Prefab {get { return prefab; } }
	[Inspect, Restrict("GetPrefabs", true)]
	public GameObject ExistingPrefab 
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
	/// Loads every GameObject under ENV_PATH once, with a leading null so the picker can clear the
	/// prefab. That null keeps Count above zero, so later calls reuse the list without reloading.
	/// </summary>
	public List<object> GetPrefabs()
	{
		if(prefabs != null && prefabs.Count > 0) return prefabs;
		prefabs = new List<object>();
		prefabs.Add(null);
		foreach(UnityEngine.Object o in Resources.LoadAll(GeneratorContainer.ENV_PATH))
		{
			if(o is GameObject)
				prefabs.Add(o);
		}
		return prefabs;
	}
	
	
	/// <summary>
	/// The label attributed to this level
	/// </summary>
	[Inspect] public string Label 
	{
		get { return label; }
		set 
		{ 
			label = value;
		}
	}
	
	/// <summary>
	/// Picker for reusing an existing label. The getter is always empty, so the picker rests on the
	/// blank entry, and picking blank or the current label changes nothing.
	/// </summary>
	[Inspect, Restrict("GetLabels")]
	public string ExistingLabels 
	{
		get
		{
			return string.Empty;
		}
		set
		{
			if(value != label && value != string.Empty)
				label = value;
		}
	}
	
	/// <summary>
	/// Refreshes the container first so newly added sections are included, then returns each
	/// distinct label once along with the blank entry. Sorting places the empty string first. Group
	/// and its Difficulty must be set.
	/// </summary>
	public List<object> GetLabels()
	{
		List<object> ols = new List<object>();
		ols.Add(string.Empty);
		
		this.Group.Difficulty.Container.Refresh();		
		foreach(LevelSection ls in this.Group.Difficulty.Container.LevelSections)
		{
			if(!ols.Contains(ls.label))
				ols.Add(ls.label);
		}
		ols.Sort();
		return ols;
	}
	
	/// <summary>
	/// The caller sets Group; LevelGroup.Copy does this.
	/// </summary>
	public LevelSection Copy()
	{
		LevelSection ls = new LevelSection(Name);
		ls.label = this.label;
		ls.MaxWeight = this.MaxWeight;
		ls.prefab = this.prefab;
		ls.StartWeight = this.StartWeight;
		ls.Weight = this.Weight;
		ls.WeightGain = this.WeightGain;
		ls.WeightReduction = this.WeightReduction;
		ls.isMirrorable = this.isMirrorable;
		return ls;
	}
}

[Serializable]
[AdvancedInspector]
public class NameableObject
{
	[SerializeField] private bool open = false;
	[SerializeField] private string name = string.Empty;
	
	public event SenderEventHandler NameChanged;
	
	[Inspect]
	public string Name 
	{
		get { return name; }
		set 
		{ 
			// Assigning the same name raises no event.
			if(name != value)
			{
				name = value; 
				if(NameChanged != null) NameChanged(this);
			}
		}
	}
	
	public bool Open
	{
		get { return open; }
		set { open = value; }
	}
	
	public override string ToString ()
	{
		return name;
	}
}
