/*
 * A logic action that plays the sound named by audioID through AudioManager, skipping a null or
 * empty ID, and always finishes.
 */
using UnityEngine;
using EvveRen.Logic;

[Descriptor(Name = "Play SFX")]
[AddComponentMenu("")]
[AdvancedInspector]
public class SFXAction : LogicAction
{
	[Inspect]
	public string audioID;

	public override bool Play ()
	{
		if(!string.IsNullOrEmpty(audioID))
		{
			AudioManager.Play(audioID);
		}
		return true;
	}
}
