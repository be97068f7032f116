/*
 * Death state. Entry plays the animation, sound and FX for the death type, cancels upward velocity
 * and records the death. Each physics step then keeps the body on nearby ground or lets it drop.
 * Shooting is disabled, and leaving the state moves the camera back to its default view over 0.5
 * s.
 */
using UnityEngine;

public class PlayerDeadState : PlayerAirState
{
	private DeathType death;
	private float velocity;
	private float timer = 2f;
	
	public PlayerDeadState(StateMachine machine, Player player, DeathType death) : base( machine, player ) 
	{
		this.death = death;
	}
	
	public override bool CanShot { get { return false; } }
	
	public override void Constructor()
	{
		// Animation
		if(death != DeathType.Unknown)
			player.Animator.CrossFade("Death"+death, 0.5f, 0);
		
		player.transform.rotation = Quaternion.LookRotation( player.pathForward, player.pathNormal );
		velocity = player.CurrentSpeed;
		
		// Audio
		if(death == DeathType.Fall)
		{
			AudioManager.Play("Death_Fall", player.transform);
			player.Visual.GetComponent<FxAnimation_Trigger>().DeathFallFx();
		}
		else if(death == DeathType.Shocked)
		{
			AudioManager.Play("Death_Shocked", player.transform);
			player.Visual.GetComponent<FxAnimation_Trigger>().DeathShockedFx();
		}
		else if(death == DeathType.Wall)
		{
			AudioManager.Play("Death_WallSmash", player.transform);
			player.Visual.GetComponent<FxAnimation_Trigger>().DeathWallFx();
		}
		else if(death == DeathType.Water)
		{
			AudioManager.Play("Death_Water", player.transform);
			player.Visual.GetComponent<FxAnimation_Trigger>().DeathWaterFx();
		}
		else if(death == DeathType.Flattened)
		{
			AudioManager.Play("Death_Flattened", player.transform);
		}
		
		//reset gravity
		if(player.verticalVelocity > 0)
			player.verticalVelocity = 0;
		
		Manager<StatsManager>.Instance.Died(death);
	}
	
	public override void Update()
	{
		//Water slip
		if(death == DeathType.Slide)
		{
			// Slide deaths slow down along the path by a third of maxRunSpeed per second, clamped
			// to 0–100; e.g. maxRunSpeed 30 removes 9.9 units per second.
			if(velocity > 0) velocity = Mathf.Clamp(velocity - Time.fixedDeltaTime * player.Stat.maxRunSpeed *0.33f, 0, 100);
			Vector3 movement = player.transform.position + player.pathForward * Time.fixedDeltaTime * velocity;
			player.transform.position = movement;
		}
		
		RaycastHit hit;
		if(TestGround( out hit ))
		{
			player.transform.position = hit.point;
		}
		else if(death == DeathType.Fall)
		{
			// Fall deaths with no ground below hover until the 2 s timer runs out, then drop under
			// plain world-down gravity.
			timer -= Time.fixedDeltaTime;
			if(timer > 0) player.verticalVelocity = 0;
			else
			{
				player.verticalVelocity -=  Time.fixedDeltaTime * player.gravity;
				Vector3 movement = -Vector3.up * Time.fixedDeltaTime * -player.verticalVelocity;
				player.rigidbody.MovePosition(player.transform.position + movement);
			}
		}
		else
		{
			// Free Fall
			player.verticalVelocity -=  Time.fixedDeltaTime * player.gravity;
			Vector3 movement = -Vector3.up * Time.fixedDeltaTime * -player.verticalVelocity;
			player.rigidbody.MovePosition(player.transform.position + movement);
		}
	}
	
	public override void Destructor()
	{
		player.cameraBehaviour.Transition(player.cameraBehaviour.Default, 0.5f );
	}
}
