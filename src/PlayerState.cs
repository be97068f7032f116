/**************************
 *** PLAYER STATES BASE ***
 **************************/

#region Using
using UnityEngine;
#endregion

/// <summary>
/// State base class.
/// </summary>
public abstract class PlayerState : State
{
	protected Player player;
	/// <summary>
	/// Ball held in the player's hand, set by SpawnProjectile and destroyed and cleared by
	/// UnspawnProjectile.
	/// </summary>
	protected GameObject projectileInstance;

	public PlayerState(StateMachine machine, Player player)
		: base(machine)
	{
		this.player = player;
	}

	public virtual bool InPower { get { return false; } }
	public virtual bool Invincible { get { return false; } }
	public virtual bool AirCamera { get { return true; } }
	public virtual bool CanShot { get { return true; } }
	public virtual bool CanPowerUp { get { return true; } }

	#region Evaluate inputs
	/// <summary>
	/// Evaluates call for Move and falloff.
	/// </summary>
	/// <returns>The move.</returns>
	/// <param name="damp">If set to <c>true</c> damp.</param>
	protected float EvaluateMove(bool damp)
	{
		float value = player.Input.Move();

		return value;
	}

	/// <summary>
	/// Evaluates call for Dash.
	/// </summary>
	protected void EvaluateDash()
	{
		if(player.CanDash)
		{
			int value = player.Input.Dash();

			if(value != 0)
			{
				// binormal is the path's sideways axis; its dot with the player's up measures how
				// far the player is rolled toward a side, and 0.7 is about 45 degrees.
				Vector3 binormal = Vector3.Cross(player.pathNormal, player.pathForward);
				float dot = Vector3.Dot(binormal, player.transform.up);

				PlayerDirection direction = PlayerDirection.Middle;

				// Dashing left while rolled toward the binormal, or right while rolled away from
				// it, becomes a pipe move; other input gives a plain side dash.
				if(dot >= 0.7f && value < 0.0f)
				{
					direction = PlayerDirection.Left;
				}
				else if(dot <= -0.7f && value > 0.0f)
				{
					direction = PlayerDirection.Right;
				}

				if(direction != PlayerDirection.Middle)
				{
					Ray ray = new Ray(player.pathProjection, player.pathNormal);
					
					// A hit within twice the combined road widths, 20 units for widths 5 and 5,
					// picks a pipe dash; no hit picks a pipe jump.
					if(Physics.Raycast(ray, (player.currentRoadWidthLeft + player.currentRoadWidthRight) * 2.0f, player.rayMask))
					{
						Machine.SwitchState(new PlayerPipeDashState(Machine, player, direction));
					}
					else
					{
						Machine.SwitchState(new PlayerPipeJumpState(Machine, player, direction));
					}
				}
				else
				{
					// Positive dash input goes right, negative goes left.
					if(value > 0)
						Machine.SwitchState(new PlayerDashState(Machine, player, PlayerDirection.Right));
					else
						Machine.SwitchState(new PlayerDashState(Machine, player, PlayerDirection.Left));
				}
			}
		}
	}

	/// <summary>
	/// Evaluates call for Jump.
	/// </summary>
	protected void EvaluateJump()
	{
		if(player.Input.Jump())
		{
			Machine.SwitchState(new PlayerJumpState(Machine, player));
		}
	}

	/// <summary>
	/// Evaluates call for Slam.
	/// </summary>
	protected void EvaluateSlam()
	{
		if(player.CanSlam && player.Input.Slam())
		{
			// The slam state is told whether it started from a ground state.
			Machine.SwitchState(new PlayerSlamState(Machine, player, Machine.CurrentState is PlayerGroundState));
		}
	}
	#endregion
	
	#region Ground
	/// <summary>
	/// Evaluates call for Ground normal.
	/// </summary>
	/// <returns>The ground normal.</returns>
	/// <param name="position">Position.</param>
	/// <param name="hit">Hit.</param>
	protected bool GetGroundNormal(Vector3 position, out RaycastHit hit)
	{
		Ray ray = new Ray(position, -player.transform.up);
		
		Debug.DrawLine(position, position - player.transform.up);
		
		// Casts 25 units down the player's local up against rayMask; hit holds a result only when
		// this returns true.
		if(Physics.Raycast(ray, out hit, 25.0f, player.rayMask))
		{
			return true;
		}

		return false;
	}
	#endregion

	#region Ball
	/// <summary>
	/// Evaluates call to spawn projectile.
	/// </summary>
	protected void SpawnProjectile()
	{
		// Nothing spawns if the high-res prefab or the PropsA bone is missing.
		GameObject projectilePrefab = player.BallBag.projectileHighResPrefab;

		if(projectilePrefab)
		{
			Transform spawnPoint = player.FindBone("PropsA");

			if(spawnPoint)
			{
				// The ball is parented to the bone so it follows it until UnspawnProjectile; any
				// SelfRotate in it is destroyed.
				projectileInstance = (GameObject)Object.Instantiate(projectilePrefab, spawnPoint.position, spawnPoint.rotation);
				projectileInstance.transform.parent = spawnPoint;
				projectileInstance.SetActive(true);

				SelfRotate rotate = projectileInstance.GetComponentInChildren<SelfRotate>();

				if(rotate)
				{
					Object.Destroy(rotate);
				}

				// Requires a MeshRenderer somewhere in the projectile; that object gets a
				// MaterialiBallon if it lacks one before Materialize is called.
				MeshRenderer mesh = projectileInstance.GetComponentInChildren<MeshRenderer>();
				MaterialiBallon materialize = mesh.gameObject.GetComponent<MaterialiBallon>();

				if(materialize == null)
				{
					materialize = mesh.gameObject.AddComponent<MaterialiBallon>();
				}

				materialize.Materialize();
			}
		}
	}

	/// <summary>
	/// Evaluates call to remove projectile.
	/// </summary>
	protected void UnspawnProjectile()
	{
		if(projectileInstance)
		{
			Object.Destroy(projectileInstance);
			// Clearing the field lets a repeated call, or the next spawn, see no ball.
			projectileInstance = null;
		}
	}

	#endregion
}
