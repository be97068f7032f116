/*
 * Calls Play on the attached legacy Animation's "idle" clip every frame.
 */
using UnityEngine;

public class AnimatorIdle : MonoBehaviour 
{
	void Update () 
	{
		this.gameObject.animation.Play("idle");
	}
}
