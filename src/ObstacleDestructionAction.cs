/*
 * A logic action that copies its destruction setting into GameManager and always reports success.
 */
using UnityEngine;
using EvveRen.Logic;

[Descriptor(Name = "Obstacle Destruction")]
[AdvancedInspector]
[AddComponentMenu("")]
public class ObstacleDestructionAction : LogicAction
{
	[SerializeField]
	[Inspect]
	private bool destruction;

	public override bool Play ()
	{
		Manager<GameManager>.Instance.destruction = destruction;
		return true;
	}
}
