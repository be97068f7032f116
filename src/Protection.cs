/*
 * Use reports the hat loss, sets the shared used flag and detaches this object, making any
 * rigidbody non-kinematic so it falls free.
 */
using UnityEngine;

[AdvancedInspector]
public class Protection : MonoBehaviour
{

	public static bool used = false;
	private void Start()
	{
		used = false;
	}
	
	public void Use()
	{
		Manager<StatsManager>.Instance.HatOff();
		
		used = true;
		transform.parent = null;
		if(rigidbody)
		{
			rigidbody.isKinematic = false;
		}
	}
}
