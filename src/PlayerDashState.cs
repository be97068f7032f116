/*
 * Airborne sideways dash. Entry starts the dash cooldown, plays sound, FX and the side animation,
 * and reports the dash. Each physics step moves forward plus a lateral step clamped to the road
 * edges, and snaps to ground when close. After dashDuration the state switches to running or
 * falling depending on ground contact; hop input can switch state earlier.
 */
using UnityEngine;

public class PlayerDashState : PlayerAirState
{
	private PlayerDirection direction;
	
	private float timer;
	
	public PlayerDashState(StateMachine machine, Player player, PlayerDirection direction) : base( machine, player ) 
	{
		this.direction = direction;
	}
	
	public override void Constructor()
	{
		player.dashTimer = player.Stat.dashCooldown;
		
		// Audio
		if(Player.Instance.Powered)
			AudioManager.Play("Char_Dash_N", player.transform);
		else
			AudioManager.Play("Char_Dash_P", player.transform);
		
		// FX
		player.Visual.GetComponent<FxAnimation_Trigger>().DashFx(direction);
		
		// Animation
		if(direction == PlayerDirection.Left)
			player.Animator.CrossFade("DashLeft", 0.1f);
		else if(direction == PlayerDirection.Right)
			player.Animator.CrossFade("DashRight", 0.1f);
		
		player.Dashed();
		Manager<StatsManager>.Instance.Dashed();
	}
	
	public override void Update()
	{	
		AirOrientation();
		
		// Lateral
		float distance = player.GetDistanceFromCenter();
		float lateral = 0;
		// The sign of the direction's integer value picks the side and also scales the step;
		// nothing moves laterally at that side's edge or into a wall on that side.
		if((int)direction > 0 && distance < player.currentRoadWidthRight && player.WallCollision != PlayerDirection.Right)
		{
			lateral = (int) direction * player.Stat.dashSpeed * Time.fixedDeltaTime;
			// Trims the step so the player stops exactly at the edge, e.g. distance 3.8, right
			// width 4 and a 0.5 step gives 0.2.
			if(lateral + distance > player.currentRoadWidthRight)
				lateral = player.currentRoadWidthRight - distance;
		}
		else if((int)direction < 0 && distance > -player.currentRoadWidthLeft && player.WallCollision != PlayerDirection.Left)
		{
			lateral = (int) direction * player.Stat.dashSpeed * Time.fixedDeltaTime;
			if(lateral + distance < -player.currentRoadWidthLeft)
				lateral = -player.currentRoadWidthLeft - distance;
		}
		
		Vector3 movement = player.transform.forward * Time.fixedDeltaTime * player.CurrentSpeed;
		movement += player.transform.right * lateral;
		
		Vector3 nextPosition = player.transform.position + movement;
		RaycastHit hit;
		if(GetGroundNormal(nextPosition + player.transform.up * 2, out hit))
		{
			Debug.DrawLine(hit.point, hit.point + hit.normal, Color.red);
			// Within groundDistanceMin of the current position the player is placed on the hit and
			// aligned to its normal; otherwise the step goes through the rigidbody.
			if((hit.point - player.transform.position).magnitude < player.groundDistanceMin)
			{
				player.rigidbody.MoveRotation(Quaternion.LookRotation(player.pathForward, hit.normal));
				player.transform.position = hit.point;
			}
			else
			{
				player.rigidbody.MovePosition(nextPosition);
			}
		}
		else
		{
			player.rigidbody.MovePosition(nextPosition);
		}
		
		EvaluateHop();
		EvaluateSlam();
		
		timer += Time.fixedDeltaTime;
		if(timer > player.Stat.dashDuration)
		{
			if(TestGround()) Machine.SwitchState( new PlayerRunState( Machine, player ) );
			else Machine.SwitchState( new PlayerFallState( Machine, player ) );
		}
	}
	
	public override void Destructor()
	{
		player.Animator.SetInteger("Dash", 0);
		player.Visual.GetComponent<FxAnimation_Trigger>().StopDashFx();
	}
}
