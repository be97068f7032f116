/*
 * Spins the object locally around VectorRot by Speed degrees per second.
 */
using UnityEngine;

public class SelfRotate : MonoBehaviour 
{
	public float Speed;
	public Vector3 VectorRot;

	private void Update ()  
	{
		transform.localRotation *= Quaternion.AngleAxis(Speed * Time.deltaTime, VectorRot);
	}
}
