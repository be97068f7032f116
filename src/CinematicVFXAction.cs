/*
 * Runs a two-step cinematic: the first Play aims the void 70 units forward, shows the water and
 * starts every suck object, and the second waits four seconds, then ends the cinematic and its
 * triangle emission.
 */
using UnityEngine;
using EvveRen.Logic;
using System.Collections;

[AddComponentMenu("")]
[Descriptor(Name = "Cinematic VFX")]
[AdvancedInspector]
public class CinematicVFXAction : LogicAction
{
	TheVoid theVoid;
	/// <summary>
	/// Step counter shared by all instances; the coroutine or OnDestroy resets it to 0.
	/// </summary>
	static int C = 0;
	
	public override bool Play()
	{
		theVoid = TheVoid.Instance;
		if( C == 0 )
		{
			theVoid.Targetposition = theVoid.transform.position + Vector3.forward * 70;
			if( Water.water )
				Water.water.gameObject.SetActive(true);
			VoidSuckObject[] objs = GameObject.FindObjectsOfType<VoidSuckObject>();
			foreach( VoidSuckObject obj in objs )
				obj.Play();
			C ++;
		}
		else if( C == 1 )
		{
			StartCoroutine(MyCoroutine());
			C ++;
		}
		return true;
	}
	public void OnDestroy()
	{
		C = 0;
	}
	static WaitForSeconds wait = new WaitForSeconds(4);
	System.Collections.IEnumerator MyCoroutine()
	{
		yield return wait;
		theVoid.isCinematic = false;
		theVoid.EmitTriangle = false;
		C= 0;
	}
}
