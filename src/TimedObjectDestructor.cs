/*
 * Destroys its object timeOut seconds after Awake, first detaching the children if asked, so they
 * are kept.
 */
using UnityEngine;

public class TimedObjectDestructor : MonoBehaviour 
{
	public bool detachChildren = false;
	public float timeOut = 1.0f;

	void Awake () 
	{
		Invoke ("DestroyNow", timeOut);
	}

	void DestroyNow () 
	{
		if (detachChildren) 
		{
			transform.DetachChildren();
		}
		DestroyObject(gameObject);
	}
}
