/*
 * Base for grounded states. Entry zeroes vertical velocity. The default step moves along path
 * forward with lateral input, snaps to the ground under the predicted position and smooths a steer
 * value for the animator. It switches to PlayerFallState when no ground is close enough.
 */
using UnityEngine;

public abstract class PlayerGroundState : PlayerState
{
    protected Vector3 smoothVelocity = Vector3.zero;
	
	private float directionCurrent;
	private float directionVelocity;
	
	public PlayerGroundState( StateMachine machine, Player player ) : base( machine, player ) { }
	
	public override void Constructor()
	{
		player.verticalVelocity = 0;
		
		// Animation Set
		player.Animator.SetBool("Grounded", true);
	}
		
	public override void Update()
	{
		Vector3 movement = player.transform.position + player.pathForward * Time.fixedDeltaTime * player.CurrentSpeed;
		
		// Depure Speed [-1 ; +1]
		float movementLateral = EvaluateMove( true );
		
		// The cross of the path normal and forward gives the path's sideways axis, so strafing
		// follows the path rather than the body.
		movement += Vector3.Cross(player.pathNormal, player.pathForward).normalized * movementLateral;
		
		RaycastHit hit;
		// Probes from two units above the predicted position; a miss, or a squared distance to the
		// hit above groundDistanceMax, ends the ground step.
		if(!GetGroundNormal(movement + player.transform.up * 2, out hit) || (movement - hit.point).sqrMagnitude > player.groundDistanceMax)
		{
			Debug.DrawLine(hit.point, movement, Color.yellow);
			Machine.SwitchState(new PlayerFallState(Machine, player));
			return;
		}
		Debug.DrawLine(hit.point, hit.point + hit.normal, Color.red);
		player.transform.position = hit.point;
		player.transform.rotation = Quaternion.LookRotation(player.pathForward, hit.normal);
		player.TouchGround(hit.collider);
		
		// Rotation
		float direction = movementLateral / (Time.fixedDeltaTime * player.Stat.strafeSpeed );
		
		directionCurrent = Mathf.SmoothDamp( directionCurrent, direction, ref directionVelocity , 0.1f );
		player.Animator.SetFloat("Direction", directionCurrent);
	}
	
	protected void EvaluateSlide()
	{
		if (player.sliding)
		{
			Machine.SwitchState (new PlayerSlideState (Machine, player));
		}
	}
}
