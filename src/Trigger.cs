/*
 * Runs its enter and exit logic blocks when an object tagged Player enters or leaves its trigger
 * collider, enabling each block before playing it.
 */
using UnityEngine;
using EvveRen.Logic;
using AdvancedInspector;

[AdvancedInspector]
public class Trigger : MonoBehaviour
{
	[Inspect]
	[CreateDerived]
	public LogicBlock onEnter;

	[Inspect]
	[CreateDerived]
	public LogicBlock onExit;

	void OnTriggerEnter(Collider collider)
	{
		// With a missing block or any other tag, nothing runs.
		if (onEnter == null || collider.gameObject.tag != "Player") return;

		onEnter.Enable();
		onEnter.Play();
	}

	void OnTriggerExit(Collider collider)
	{
		if (onExit == null || collider.gameObject.tag != "Player") return;

		onExit.Enable();
		onExit.Play();
	}
}
