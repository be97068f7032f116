/*
 * A logic action that sets SportManager's Running flag to activate, finishing at once.
 */
using UnityEngine;
using EvveRen.Logic;

[Descriptor(Name = "Sport Section")]
[AddComponentMenu("")]
[AdvancedInspector]
public class SportAction : LogicAction
{
	[Inspect]
	public bool activate = true;

	public override bool Play ()
	{
		Manager<SportManager>.Instance.Running = activate;
		return true;
	}
}
