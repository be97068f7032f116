/*
 * On collision, zeroes velocity and snaps back to the position stored last LateUpdate.
 */
using UnityEngine;

public class LucrativeFlipBehavior : MonoBehaviour
{
	private Vector3 lastPosition;

	void LateUpdate()
	{
		lastPosition = transform.position;
	}

	void OnCollisionEnter()
	{
		rigidbody.velocity = Vector3.zero;
		transform.position = lastPosition;
	}
}
