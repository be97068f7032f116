/*
 * Sideways dash around a surface. Each Update predicts a position from the current forward speed
 * and the sideways dash speed, samples the ground normal from two units above it, then either
 * snaps onto the hit or moves to the prediction, aligning up with the normal. Losing the ground
 * switches to falling. The dash ends in running once the player's up axis has tipped far enough
 * toward the dash side. Constructor starts the dash cooldown and sets the animator side;
 * Destructor resets it.
 */
using UnityEngine;

public class PlayerPipeDashState : PlayerAirState
{

	PlayerDirection direction;

	public PlayerPipeDashState(StateMachine machine, Player player, PlayerDirection direction)
        : base(machine, player)
	{
		this.direction = direction;
	}

	public override bool AirCamera
	{
		get { return false; }
	}

	public override void Constructor()
	{
		player.dashTimer = player.Stat.dashCooldown;

		if (direction == PlayerDirection.Left)
		{
			player.Animator.SetInteger("Dash", -1);
		}
		else if (direction == PlayerDirection.Right)
		{
			player.Animator.SetInteger("Dash", 1);
		}

		player.Dashed();

		Manager<StatsManager>.Instance.Dashed();
	}

	public override void Update()
	{
		AirOrientation();

		float offset = 0f;

		if (direction == PlayerDirection.Right)
		{
			// Both branches use the enum's integer value as a multiplier, so its numeric value
			// sets the sign and size; any other direction leaves offset at zero.
			offset = (int)direction * player.Stat.dashSpeed * Time.fixedDeltaTime;
		}
		else if (direction == PlayerDirection.Left)
		{
			offset = (int)direction * player.Stat.dashSpeed * Time.fixedDeltaTime;
		}

		// Test ground distance
		Vector3 test = player.transform.forward * Time.fixedDeltaTime * player.CurrentSpeed;
		test += player.transform.right * offset;
		Vector3 origin = player.transform.position + test;

		RaycastHit hit;
		if (GetGroundNormal(origin + player.transform.up * 2f, out hit))
		{
			Debug.DrawLine(hit.point, hit.point + hit.normal, Color.red);

			player.rigidbody.MoveRotation(Quaternion.LookRotation(player.pathForward, hit.normal));

			// Closer than groundDistanceMin snaps directly onto the hit point; otherwise the body
			// moves to the predicted origin.
			if ((hit.point - player.transform.position).magnitude < player.groundDistanceMin)
			{
				player.transform.position = hit.point;
			}
			else
			{
				player.rigidbody.MovePosition(origin);
			}

		}
		else
		{
			// The move after the switch still applies this step's displacement.
			Machine.SwitchState(new PlayerFallState(Machine, player));
			player.rigidbody.MovePosition(origin);
		}

		// Test up direction against normal

		float factor = Vector3.Dot(player.transform.up, player.pathNormal);
		// Only checked while up still points mostly along the path normal (dot above 0.1).
		if (factor > 0.1f)
		{
			Vector3 dir = Vector3.Cross(player.pathForward, player.pathNormal);
			float test2 = Vector3.Dot(dir, player.transform.up);

			// test2 measures how far up has tipped toward the sideways axis; above 0.9 for Left or
			// below -0.9 for Right ends the dash.
			if ((direction == PlayerDirection.Left && test2 > 0.9f) ||
					(direction == PlayerDirection.Right && test2 < -0.9f))
			{
				Machine.SwitchState(new PlayerRunState(Machine, player));
			}
		}
	}

	public override void Destructor()
	{

		player.Animator.SetInteger("Dash", 0);

	}
}
