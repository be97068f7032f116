/*
 * The player's options: music and sound volumes (0..1), control sensitivity (0.5..2, a factor on
 * the swipe thresholds) and the steering mode. The volumes and the sensitivity are kept in
 * PlayerPrefs (in thousandths) and read back on the next start.
 */
using UnityEngine;

[AdvancedInspector]
public class OptionManager : Manager<OptionManager>
{
	[Inspect]
	public bool swipe = true;

	[Inspect]
	public float MusicVolume
	{
		get { return Load("MusicVolume", 1f); }
		set { Save("MusicVolume", value); }
	}

	[Inspect]
	public float SFXVolume
	{
		get { return Load("SFXVolume", 1f); }
		set { Save("SFXVolume", value); }
	}

	[Inspect]
	public float ControlSensitivity
	{
		get { return Load("ControlSensitivity", 1f); }
		set { Save("ControlSensitivity", value); }
	}

	static float Load(string key, float defaultValue)
	{
		return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) / 1000f : defaultValue;
	}

	static void Save(string key, float value)
	{
		PlayerPrefs.SetInt(key, (int)System.Math.Round(value * 1000f));
	}
}
