/*
 * Base for airborne player states, with per-physics-step helpers for aligning the body to the
 * ground or path below, forward motion with gravity and limited steering, landing and under-path
 * tests, hop input and the slam explosion. AirMotion reads the groundUnder flag left by the most
 * recent AirOrientation call.
 */
using UnityEngine;

public abstract class PlayerAirState : PlayerState
{
	private const float HOP_DELAY = 0.25f;
	
	private float hopTime;
	
	protected bool groundUnder = false;
    protected Vector3 smoothVelocity = Vector3.zero;
	
	public PlayerAirState( StateMachine machine, Player player ) : base( machine, player ) { }
	
	public override void Constructor() 
	{
		player.Animator.SetBool("Grounded", false);
	}
	
	protected void EvaluateHop() 
	{ 
		// Hop input is ignored until more than 0.25 s of physics time has passed in this state; at
		// a 0.02 s step that first happens on the 13th call.
		hopTime += Time.fixedDeltaTime;
		if( hopTime > HOP_DELAY && player.Input.Hop() )
			Machine.SwitchState( new PlayerHopState( Machine, player ) );
	}
	
	protected void AirOrientation()
	{
		Ray ray;
		float dot = Vector3.Dot(player.pathForward, -player.transform.up);
		// A path forward that leans more than 0.1 toward the player's up or down means the body is
		// pitched over, so the probe follows the path normal instead.
		bool frontFlip = dot > 0.1f || dot < -0.1f;
		if(!frontFlip)
		{
			ray = new Ray(player.transform.position + player.transform.up * 2, -player.transform.up);
		}
		else
		{
			ray = new Ray(player.transform.position + player.transform.up * 2, -player.pathNormal);
		}
			
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, 25, player.rayMask ))
		{
			bool ceilingCollision = Vector3.Angle(hit.normal, player.transform.up) > 90;
				
			groundUnder = true;
			// Near ground, or on any hit while pitched, the body snaps to path forward with the
			// surface normal as up; normals more than 90 degrees from up count as ceilings and
			// leave rotation unchanged.
			if((hit.point - player.transform.position).magnitude < player.groundDistanceMax || frontFlip)
			{
				if(!ceilingCollision)
					player.rigidbody.MoveRotation(Quaternion.LookRotation(player.pathForward, hit.normal));
			}
		}
		else
		{
			player.rigidbody.MoveRotation(Quaternion.Slerp(player.transform.rotation, Quaternion.LookRotation(player.pathForward, player.pathNormal), 0.1f));
			groundUnder = false;
		}
	}
	
    protected void AirMotion()
	{
		AirMotion(player.CurrentSpeed, player.gravity, 1);
	}
	
    protected void AirMotion( float control )
	{
		AirMotion(player.CurrentSpeed, player.gravity, control);
	}
	
    protected void AirMotion( float forwardSpeed, float gravity, float control )
    {
        Vector3 movement = player.transform.forward * Time.fixedDeltaTime * forwardSpeed;
        if(player.verticalVelocity > 0.0f)
			player.verticalVelocity -= Time.fixedDeltaTime * gravity * player.counterGravity;
		else
			player.verticalVelocity -= Time.fixedDeltaTime * gravity;
		
		if(groundUnder)
			movement += -player.transform.up * Time.fixedDeltaTime * -player.verticalVelocity;
		else
			movement += -player.pathNormal * Time.fixedDeltaTime * -player.verticalVelocity;
		
		float target = EvaluateMove(true) * control;
		
		Vector3 cross = Vector3.Cross(player.transform.up, player.pathNormal);
		float dot = Vector3.Dot(cross, player.pathForward);
		
		// When dot nears ±1 the body is rolled sideways against the path, and steering toward one
		// side is clamped off; with no ground under the player both clamps apply and target
		// becomes 0.
		if(dot > 0.9f || !groundUnder) target = Mathf.Clamp(target, 0, float.MaxValue);
		if(dot < -0.9f || !groundUnder) target = Mathf.Clamp(target, float.MinValue, 0);
		
		movement += player.transform.right * target * player.Stat.airControl;
		
		player.rigidbody.MovePosition(player.transform.position + movement);
    }
	
	protected bool TestGround()
	{
		RaycastHit hit;
		return TestGround(out hit);
	}
	
	protected bool TestGround(out RaycastHit hit)
	{
		// Probes from two units above the player and reports grounded only within
		// groundDistanceMin; on any other outcome hit is reset to default.
		if(GetGroundNormal(player.transform.position + player.transform.up * 2, out hit))
		{
			if((player.transform.position - hit.point).magnitude <= player.groundDistanceMin)
				return true;
			Debug.DrawLine(player.transform.position, hit.point, Color.blue);
		}
		hit = new RaycastHit();
		return false;
	}
	
	protected bool TestHeight()
	{
		// Expresses the offset from the path projection in the path's frame; a local height below
		// -0.25 means the player is under the path surface.
		Vector3 localPos = Quaternion.Inverse( Quaternion.LookRotation(player.pathForward, player.pathNormal) ) * (player.transform.position - player.pathProjection );
		return localPos.y < -0.25f;
	}
	
	protected void SlamEffect()
	{
		GPI.Explode(Player.Instance, player.transform.position, player.Stat.slamDamageDistance, player.Stat.slamPushDistance, player.Stat.slamPushForce);
		
		if(player.Stat.dropCollectable)
		{
			Collider[] colliders = Physics.OverlapSphere(player.transform.position, player.Stat.dropCollectableRange);
			foreach(Collider collider in colliders)
			{
				foreach(MakeDrop script in collider.GetComponents<MakeDrop>())
				{
					script.Drop();
				}
			}
		}
	}
}
