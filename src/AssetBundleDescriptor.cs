/*
 * Stores a bundle's metadata as a ScriptableObject: version, bundle type, description and object
 * names. Each field is exposed through a property for the custom inspector, and Version is shown
 * read-only.
 */
using UnityEngine;
using System;

[Serializable]
[AdvancedInspector]
[Expandable]
public class AssetBundleDescriptor : ScriptableObject
{		
	/// <summary>
	/// The asset name that AssetBundleDatabase loads from every downloaded bundle.
	/// </summary>
	public const string NAME = "Descriptor";

	[SerializeField]
	private int version;

	[SerializeField]
	private AssetBundleType type;

	[SerializeField]
	private string description;

	[SerializeField]
	private string[] objectNames = new string[0];		

	[Inspect, ReadOnly]
	public int Version
	{
		get
		{
			return version;
		}
		set
		{
			this.version = value;
		}
	}

	[Inspect]
	public AssetBundleType Type
	{
		get
		{
			return this.type;
		}
		set
		{
			this.type = value;
		}
	}

	[Inspect]
	public string Description
	{
		get
		{
			return description;
		}
		set
		{
			this.description = value;
		}
	}		

	[Inspect]
	public string[] ObjectNames
	{
		get
		{
			return objectNames;
		}
		set
		{
			this.objectNames = value;
		}
	}		
}
