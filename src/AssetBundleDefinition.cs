/*
 * Holds one entry of the JSON bundle list: its id, name, platform, version and checksum.
 */
using System;

public class AssetBundleDefinition
{
	public int errorCode;
	public string id;
	public string name;
	public int platform;
	public uint checksum;
	public int version;

	/// <summary>
	/// Converting a null or malformed id string throws.
	/// </summary>
	public Guid ID
	{
		get
		{
			return new Guid(id);
		}
		set
		{
			id = value.ToString();
		}
	}

	public AssetBundleDefinition()
	{
	}

	public AssetBundleDefinition(string name, int version, uint checksum)
	{
		this.name = name;
		this.version = version;
		this.checksum = checksum;
	}
}
