/*
 * Represents a named, colored folder node that GameObjects are assigned to through their Metadata
 * under the "Directory" key. Each directory points to at most one parent, and Parents walks that
 * chain upward. Name and Color raise PropertyChanged only when their value actually changes, while
 * Parent and Visible change silently.
 */
using UnityEngine;
using EvveRen;
using System.Collections.Generic;

[System.Serializable]
[AdvancedInspector]
public class HierarchyDirectory : ScriptableObject
	,System.ComponentModel.INotifyPropertyChanged 
{
	public const string TAG = "Directory";

	[SerializeField]
	HierarchyDirectory parent;
	
	#region Inspectable
	[SerializeField]
	Color color = new Color(1,1,1,0);

	/// <summary>
	/// This field is not marked for serialization, so it returns to true whenever the asset is
	/// reloaded.
	/// </summary>
	bool visible = true;

	public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

	[Inspect]
	public string Name
	{
		get
		{
			return name;
		}
		set
		{
			if (name != value)
			{
				name = value;
				//notify only if the value has been changed
				NotifyPropertyChanged(string.Empty);
			}
		}
	}

	public HierarchyDirectory Parent
	{
		get
		{
			return parent;
		}
		set
		{
			parent = value;
		}
	}

	/// <summary>
	/// Builds a new list on each call, nearest parent first: if A's parent is B and B's parent is
	/// C, A.Parents is [B, C]. The chain must end at a null parent, since each level recurses.
	/// </summary>
	public List<HierarchyDirectory> Parents
	{
		get
		{
			var list = new List<HierarchyDirectory>();
			if (parent != null)
			{
				list.Add(parent);
				list.AddRange(parent.Parents);
			}
			return list;
		}
	}

	[Inspect]
	public Color Color
	{
		get
		{
			return color;
		}
		set
		{
			if (color != value)
			{
				color = value;
				//notify only if the value has been changed
				NotifyPropertyChanged(string.Empty);
			}
		}
	}

	public bool Visible
	{
		get
		{
			return visible;
		}
		set
		{
			visible = value;
		}
	}
	#endregion

	/// <summary>
	/// Name and Color pass an empty name, which by INotifyPropertyChanged convention tells
	/// listeners that any property may have changed.
	/// </summary>
	void NotifyPropertyChanged(string propertyName = "")
	{
		if (this.PropertyChanged != null)
		{
			this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
	}

	/// <summary>
	/// Goes through Metadata.GetComponent, so reading adds a Metadata component if it is missing.
	/// It returns null when there is no entry or the entry is not a directory.
	/// </summary>
	public static HierarchyDirectory GetDirectory(GameObject go)
	{
		var meta = Metadata.GetComponent(go);
		ScriptableObject so;
		if (!meta.Data.TryGetValue(TAG, out so))
		{
			return null;
		}
			
		return so as HierarchyDirectory;
	}

	/// <summary>
	/// The branch exists because Data.Add throws on an existing key. Passing null for dir stores a
	/// null entry rather than removing it.
	/// </summary>
	public static void SetDirectory(HierarchyDirectory dir, GameObject go)
	{
		var meta = Metadata.GetComponent(go);
		ScriptableObject so;
		if (!meta.Data.TryGetValue(TAG, out so))
		{
			meta.Data.Add(TAG,dir);
		}
		else
		{
			meta.Data.ChangeValue(TAG,dir);
		}
	}

	public static HierarchyDirectory CreateInstance()
	{
		// Wraps the generic ScriptableObject.CreateInstance so callers need not name the type.
		return HierarchyDirectory.CreateInstance<HierarchyDirectory>();
	}
}
