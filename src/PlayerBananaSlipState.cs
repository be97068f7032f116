/*
 * Ground state for slipping: it plays run animation 4 and moves the player along its facing, with
 * weak lateral steering, while snapping it to the ground every step. It drops to PlayerFallState
 * when ground is lost or the body flips against the path, and returns to PlayerRunState after 2 s
 * of physics time.
 */
using UnityEngine;

public class PlayerBananaSlipState : PlayerGroundState
{
	private float directionCurrent;
	private float directionVelocity;
	
	private float timer;
	private bool stopSlip;
	
	public PlayerBananaSlipState(StateMachine machine, Player player) : base( machine, player ) { }
	
	public override void Constructor()
	{
		base.Constructor();
		player.Animator.SetFloat("RunState", 4);
		
		timer = 2f;
		stopSlip = false;
	}
	
	public override void Update()
	{
		//timer
		timer -= Time.fixedDeltaTime;
		if(timer <= 0) stopSlip = true;
		
		// Horizontal
		player.transform.rotation = Quaternion.LookRotation( player.pathForward, player.transform.up );
		Vector3 movement = player.transform.position + player.transform.forward * Time.fixedDeltaTime * player.CurrentSpeed;
		
		// Depure Speed [-1 ; +1]
		float movementLateral = EvaluateMove(true);
		
		// Lateral input is scaled to a tenth, so steering here is far weaker than in the base
		// ground step.
		movement += player.transform.right * movementLateral * 0.1f;
		
		Vector3 forward, normal, projection;
		// The path frame is sampled at the predicted position, so the landing rotation uses the
		// forward there.
		Manager<LevelGeneratorManager>.Instance.GetPathData(movement, out forward, out normal, out projection);
		
		// Resting
		RaycastHit hit;
		if(!GetGroundNormal(movement + player.transform.up * 2, out hit) || (movement - hit.point).sqrMagnitude > player.groundDistanceMax)
		{
			Debug.DrawLine(hit.point, movement, Color.yellow);
			Machine.SwitchState(new PlayerFallState(Machine, player));
			return;
		}
		Debug.DrawLine(hit.point, hit.point + hit.normal, Color.red);
		player.transform.position = hit.point;
		player.transform.rotation = Quaternion.LookRotation(forward, hit.normal);
		player.TouchGround(hit.collider);
		
		// Rotation
		float direction = movementLateral / (Time.fixedDeltaTime * player.Stat.strafeSpeed);
		
		directionCurrent = Mathf.SmoothDamp(directionCurrent, direction, ref directionVelocity , 0.1f);
		player.Animator.SetFloat("Direction", directionCurrent);
		
		// Test if not falling
		float dot = Vector3.Dot(player.pathNormal, player.transform.up);
		// A negative dot means the player's up points away from the path normal, so the body is
		// lifted two units and realigned before falling.
		if(dot < 0)
		{
			player.rigidbody.MovePosition(player.transform.up * 2 + player.transform.position);
			player.rigidbody.MoveRotation(Quaternion.LookRotation( player.pathForward, player.pathNormal));
			Machine.SwitchState( new PlayerFallState(Machine, player) );
			return;
		}
		
		player.Animator.speed = player.SpeedFactor + player.runAnimationSpeedOffset;
		
		if(stopSlip) Machine.SwitchState(new PlayerRunState(Machine, player));
	}
}
