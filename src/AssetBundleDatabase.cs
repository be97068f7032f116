/*
 * Keeps a static registry of downloaded asset bundles, indexed by name, by descriptor and by
 * descriptor type. GetBundleList receives the bundle list, or falls back to a copy cached in
 * PlayerPrefs, then calls GetBundles(null) to start a chain. Each step asks GETURL for one
 * definition's download address in GetBundleURL, downloads that bundle, and comes back to
 * GetBundles to register it before moving on. The chain runs one bundle at a time through the
 * shared bundleIndex, and every exit raises OnUpdated whether it succeeded or not.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using P31RestKit;

public class AssetBundleDatabase
{
	/// <summary>
	/// Also used as the PlayerPrefs key for the cached JSON bundle list.
	/// </summary>
	public const string ASSETS = "/rest/zenvivel/assets/";
	/// <summary>
	/// A definition's id is appended directly to this path to ask for that bundle's download URL.
	/// </summary>
	public const string GETURL = "/rest/zenvivel/assets/getUrl/";

	public const string AUTH = "Authorization";
	public const string AUTH_KEY = "Basic YOUR_BASE64_CREDENTIALS";

	/// <summary>
	/// Sent with every download-URL request made by GetBundles.
	/// </summary>
	public static Dictionary<string, string> header = new Dictionary<string, string>()
	{
		{ AUTH, AUTH_KEY }
	};

	/// <summary>
	/// Several runtimes share one target here: the three Metro variants, and each editor with its
	/// standalone player. A platform missing from this map is not a key, so indexing with it throws
	/// KeyNotFoundException.
	/// </summary>
	public static Dictionary<RuntimePlatform, AssetBuildTarget> runtimeConversion = new Dictionary<RuntimePlatform, AssetBuildTarget>()
	{
		{ RuntimePlatform.Android, AssetBuildTarget.Android },
		{ RuntimePlatform.BB10Player, AssetBuildTarget.BlackBerry },
		{ RuntimePlatform.FlashPlayer, AssetBuildTarget.FlashPlayer },
		{ RuntimePlatform.IPhonePlayer, AssetBuildTarget.iPhone },
		{ RuntimePlatform.LinuxPlayer, AssetBuildTarget.StandaloneLinuxUniversal },
		{ RuntimePlatform.MetroPlayerARM, AssetBuildTarget.MetroPlayer },
		{ RuntimePlatform.MetroPlayerX64, AssetBuildTarget.MetroPlayer },
		{ RuntimePlatform.MetroPlayerX86, AssetBuildTarget.MetroPlayer },
		{ RuntimePlatform.NaCl, AssetBuildTarget.NaCl },
		{ RuntimePlatform.OSXEditor, AssetBuildTarget.StandaloneOSXUniversal },
		{ RuntimePlatform.OSXPlayer, AssetBuildTarget.StandaloneOSXUniversal },
		{ RuntimePlatform.OSXWebPlayer, AssetBuildTarget.WebPlayer },
		{ RuntimePlatform.PS3, AssetBuildTarget.PS3 },
		{ RuntimePlatform.WindowsPlayer, AssetBuildTarget.StandaloneWindows },
		{ RuntimePlatform.WindowsEditor, AssetBuildTarget.StandaloneWindows },
		{ RuntimePlatform.WindowsWebPlayer, AssetBuildTarget.WebPlayer },
		{ RuntimePlatform.WP8Player, AssetBuildTarget.WP8Player },
		{ RuntimePlatform.XBOX360, AssetBuildTarget.XBOX360 }
	};

	/// <summary>
	/// Parsed from the getUrl response; any errorCode other than 0 stops the whole update.
	/// </summary>
	public class AssetBundleURL
	{
		public int errorCode;
		public string url;
	}

	private static List<AssetBundleDefinition> bundleDefinitions = new List<AssetBundleDefinition>();
	/// <summary>
	/// Starts at -1 so that the first GetBundles(null) moves it to 0, the first definition.
	/// </summary>
	private static int bundleIndex = -1;

	private static bool loaded = false;

	/// <summary>
	/// Holds the most recent bundle download; it stays set after that download ends.
	/// </summary>
	private static WWW download = null;
	private static string downloadName = string.Empty;

	/// <summary>
	/// Add is used on all three maps, so a repeated bundle name or descriptor throws instead of
	/// replacing the entry.
	/// </summary>
	private static Dictionary<string, AssetBundle> bundlesByName = new Dictionary<string, AssetBundle>();
	private static Dictionary<AssetBundleDescriptor, AssetBundle> bundlesByDescriptor = new Dictionary<AssetBundleDescriptor, AssetBundle>();
	private static Dictionary<AssetBundleType, List<AssetBundleDescriptor>> descriptorsByType = new Dictionary<AssetBundleType, List<AssetBundleDescriptor>>();

	/// <summary>
	/// Raised on success and on every failure path, so handlers must check Loaded rather than
	/// assume the bundles are present.
	/// </summary>
	public static event GenericEventHandler OnUpdated;			

	public static bool Loaded
	{
		get
		{
			return loaded;
		}
	}

	public static float DownloadCount
	{
		get
		{
			return bundleDefinitions.Count;
		}
	}

	public static float DownloadCurrentIndex
	{
		get
		{
			return bundleIndex;
		}
	}

	/// <summary>
	/// Returns 1 before any download has started; the size and byte properties below do the same.
	/// </summary>
	public static float DownloadProgress
	{
		get
		{
			if(download == null)
				return 1;
			return download.progress;
		}
	}

	public static int DownloadSize
	{
		get
		{
			if(download == null)
				return 1;
			return download.size;
		}
	}

	public static int DownloadTransfered
	{
		get
		{
			if(download == null)
				return 1;
			return download.bytesDownloaded;
		}
	}

	public static string DownloadName
	{
		get
		{
			return downloadName;
		}
	}

	public static AssetBundle GetBundleByName(string name)
	{
		AssetBundle bundle = null;
		bundlesByName.TryGetValue(name, out bundle);
		return bundle;
	}

	public static AssetBundle GetBundleByDescriptor(AssetBundleDescriptor descriptor)
	{
		AssetBundle bundle = null;
		bundlesByDescriptor.TryGetValue(descriptor, out bundle);
		return bundle;
	}

	/// <summary>
	/// On a hit the stored list itself is returned, so changes made by the caller change the
	/// registry.
	/// </summary>
	public static List<AssetBundleDescriptor> GetDescriptorsByType(AssetBundleType type)
	{
		var list = new List<AssetBundleDescriptor>();							
		// TryGetValue sets list to null on a miss, so an unknown type gets a new empty list
		// instead of null.
		if(!descriptorsByType.TryGetValue(type, out list))
			list = new List<AssetBundleDescriptor>();
		return list;					
	}	

	/// <summary>
	/// Marks the database as loaded and notifies listeners without downloading anything.
	/// </summary>
	public static void UpdateBundles()
	{
		loaded = true;		

		if(OnUpdated != null)
			OnUpdated();
	}

	#region Networking
	private static void GetBundleList(WebCall call)
	{
		// When the request fails, the last successful list cached in PlayerPrefs is used; with no
		// cache the update ends right away.
		if(!call.CheckCall())
		{
			if(PlayerPrefs.HasKey(AssetBundleDatabase.ASSETS))
			{
				string str = PlayerPrefs.GetString(AssetBundleDatabase.ASSETS);
				bundleDefinitions = JSonManager.ToObject<List<AssetBundleDefinition>>(str);
			}
			else
			{
				if(AssetBundleDatabase.OnUpdated != null)
					AssetBundleDatabase.OnUpdated();
				return;
			}
		}
		else
		{
			WWW www = call.WWW;
			bundleDefinitions = JSonManager.ToObject<List<AssetBundleDefinition>>(www.text);
			// Caches the raw JSON so a later failed request can still rebuild the list.
			PlayerPrefs.SetString(AssetBundleDatabase.ASSETS, www.text);
			PlayerPrefs.Save();
		}		

		// Passing null skips the registration step and only advances to the first definition.
		GetBundles(null);
	}

	private static void GetBundleURL(WebCall call)
	{
		if(call != null)
		{			
			if(!call.CheckCall())
			{
				UDebug.LogWarning("Asset Bundles Database; Failed Updating, failed call.");
				if(AssetBundleDatabase.OnUpdated != null)
					AssetBundleDatabase.OnUpdated();
				return;
			}

			WWW www = call.WWW;
			AssetBundleDefinition def = (AssetBundleDefinition)call.Tag;						

			AssetBundleURL respons = JSonManager.ToObject<AssetBundleURL>(www.text);
			// A null response or a nonzero errorCode ends the chain, and the remaining definitions
			// are not fetched.
			if(respons == null || respons.errorCode != 0)
			{
				UDebug.LogWarning("Asset Bundles Database; Failed Updating, bad URL.");
				if(AssetBundleDatabase.OnUpdated != null)
					AssetBundleDatabase.OnUpdated();
				return;
			}

			downloadName = def.name;
			// The definition's version and checksum are passed along, and def travels as the Tag
			// so GetBundles knows which definition finished.
			download = WebService.Call(respons.url, def.version, def.checksum, new WebServiceCallback(GetBundles), def);		
		}				
	}

	/// <summary>
	/// Called with null to start the chain and with a finished download to register one bundle. In
	/// both cases it then requests the next definition or finishes.
	/// </summary>
	private static void GetBundles(WebCall call)
	{
		if(call != null)
		{			
			if(!call.CheckCall())
			{
				UDebug.LogWarning("Asset Bundles Database; Failed Updating.");
				if(AssetBundleDatabase.OnUpdated != null)
					AssetBundleDatabase.OnUpdated();
				return;
			}

			WWW www = call.WWW;
			AssetBundleDefinition def = (AssetBundleDefinition)call.Tag;						

			// A bundle without an asset named Descriptor gets a new descriptor typed as Scenes, so
			// it is still listed by type.
			AssetBundleDescriptor desc = www.assetBundle.Load(AssetBundleDescriptor.NAME) as AssetBundleDescriptor;
			if(desc == null)
			{
				desc = ScriptableObject.CreateInstance<AssetBundleDescriptor>();
				desc.Type = AssetBundleType.Scenes;
			}

			bundlesByName.Add(def.name, www.assetBundle);
			bundlesByDescriptor.Add(desc, www.assetBundle);

			List<AssetBundleDescriptor> list;
			if(descriptorsByType.TryGetValue(desc.Type, out list))
				list.Add(desc);
			else
				descriptorsByType.Add(desc.Type, new List<AssetBundleDescriptor>() { desc });

		}

		// Example: with 3 definitions the index moves 0, 1, 2, and on the fourth call it reaches 3
		// and takes the finish branch.
		bundleIndex++;
		if(bundleIndex < bundleDefinitions.Count)
		{					
			AssetBundleDefinition def = bundleDefinitions[bundleIndex];
			WebService.Call(AssetBundleDatabase.GETURL + def.id, AssetBundleDatabase.header, new WebServiceCallback(GetBundleURL), def);
		}
		else
		{
			UDebug.Log("Asset Bundles Database; Done updating.");
			// Listeners run before loaded is set, so Loaded still reads false inside these
			// handlers.
			if(AssetBundleDatabase.OnUpdated != null)
				AssetBundleDatabase.OnUpdated();
			loaded = true;
		}
	}
	#endregion
}
