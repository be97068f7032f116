/*
 * Spins the object every frame while the component is enabled; it starts disabled unless activated
 * is set.
 */
using UnityEngine;

public class SelfRotateToken : MonoBehaviour
{
	private Transform selfTransform;

	public float rotateX;

	public float rotateY;

	public float rotateZ;

	public float rotationSpeed = 10f;

	public bool activated;

	private void Awake()
	{
		this.selfTransform = base.transform;
		if (!this.activated)
		{
			base.enabled = false;
		}
	}

	private void Update()
	{
		// Degrees per second equal axis times speed, for example rotateY 3 with speed 10 gives 30
		// degrees per second.
		this.selfTransform.Rotate(this.rotateX * this.rotationSpeed * Time.deltaTime, this.rotateY * this.rotationSpeed * Time.deltaTime, this.rotateZ * this.rotationSpeed * Time.deltaTime);
	}

	public void Activate()
	{
		base.enabled = true;
	}
}
