/*
 * Falling state. Each physics step it orients, applies air motion, checks hop, slam, dash and a
 * buffered jump, kills the player when far below the path, and lands into PlayerRunState when
 * ground is close.
 */
using UnityEngine;

public class PlayerFallState : PlayerAirState
{
	private float jumpTimer;
	
	public PlayerFallState(StateMachine machine, Player player) : base( machine, player ) { }
	
	public override void Constructor()
	{
		base.Constructor();

		if(Machine.PreviousState is PlayerGroundState)
		{
			// Leaving ground by falling opens a fallJumpBuffer window in which jump input still
			// counts.
			jumpTimer = player.fallJumpBuffer;
		}
	}
	
	public override void Update()
	{
		AirOrientation();
		
		// Movement [0 ; Force * Speed]
		AirMotion();
		
		// Air States
		if(!groundUnder)
			player.rigidbody.MoveRotation(Quaternion.LookRotation(player.pathForward, player.pathNormal));
		
		EvaluateHop();
		EvaluateSlam();
		EvaluateDash();
		jumpTimer -= Time.fixedDeltaTime;
		if(jumpTimer > 0) EvaluateJump();
		
		// Test Contact
		RaycastHit hit;
		bool grounded = TestGround(out hit);
		if(TestHeight())
		{
			// A sqrMagnitude above 100 means more than 10 units between the player and the hit
			// point.
			if((player.transform.position - hit.point).sqrMagnitude > 100) player.Die(DeathType.Fall);
		}
		if(grounded)
		{
			Machine.SwitchState( new PlayerRunState( Machine, player ) );
		}
	}
}
