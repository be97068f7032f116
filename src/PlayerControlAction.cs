/*
 * Sets GameManager's control flag: Lock writes false and Unlock writes true. The action always
 * reports success.
 */
using UnityEngine;
using EvveRen.Logic;

[Descriptor(Name = "Player Control")]
[AdvancedInspector]
[AddComponentMenu("")]
public class PlayerControlAction : LogicAction 
{
	private enum ControlLock
	{
		Lock = 0,
		Unlock = 1
	};
	
	[SerializeField]
	[Inspect]
	private ControlLock control;
	
	public override bool Play ()
	{
		if(control == ControlLock.Lock)
			Manager<GameManager>.Instance.control = false;
		else
			Manager<GameManager>.Instance.control = true;
		
		return true;
	}
}
