/*
 * A jump pad: on trigger contact it launches a player along its forward direction with speed and
 * gravity, and shoots projectiles forward; a gizmo previews the arc.
 */
using UnityEngine;

public class PowerJump : GPI
{
	public GameObject FX;
	
	public AudioItem SoundPowerJump;
	
	
	public float speed = 20f;
	public Vector3 gravity = new Vector3(0f, -20f, 0f);
	
	// this is how far out in front of you do we want the trajectory shown
	public float gizmoLength = 10f;
	
	void OnDrawGizmos()
	{
		// Draws gizmoLength*3 steps of 1/gizmoLength seconds each, so three seconds of flight;
		// with 10, that is thirty 0.1 s segments, and velocity is updated before position.
		float step = 1f/gizmoLength;
		
		Gizmos.color = Color.black;
		
		Vector3 pos = gameObject.transform.position;
		Vector3 vel = gameObject.transform.forward * speed;
		
		for (int i = 0; i < gizmoLength * 3; i ++)
		{
			vel+=gravity * step;
			
			Vector3 end = pos + vel*step;
			
			Gizmos.DrawLine(pos,end);
			
			pos = end;
		}
	}
	
	void OnTriggerEnter(Collider collider)
	{
		Player player = collider.GetComponent<Player>();
		
		if (player != null)
		{
			Instantiate(FX, transform.position, Quaternion.identity);
			
			player.PowerJump(transform.position, transform.forward, speed, gravity);
			if (SoundPowerJump)
			{
				AudioManager.Play(SoundPowerJump, transform.position);
			}
		}
		
		Projectile projectile = collider.GetComponent<Projectile>();
		if (projectile != null)
		{
			projectile.Shoot(transform.forward * speed+transform.position);
		}	
	}
}
