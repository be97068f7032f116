/*
 * A logic action that pushes the player's state machine into the state chosen in the inspector.
 * Play builds a fresh state object for the chosen PlayerStateType, passing the fields that state
 * needs, and hands it to Player.Instance.Machine; the Is* predicates decide which of those fields
 * the inspector shows.
 */
using System;
using UnityEngine;

using EvveRen.Logic;

[AdvancedInspector]
[Descriptor(Name = "Player State Action")]
[AddComponentMenu("")]
public class PlayerStateAction : LogicAction
{
    [Inspect]
    public PlayerStateType state;

	[Inspect("IsDead")]
	public DeathType death;

	[Inspect("IsDash")]
	public PlayerDirection dashDirection;

	[Inspect("IsGrind")]
	public Path grindPath;

	/// <summary>
	/// Zero or below means default: Play uses the custom jump constructor only when at least one of
	/// these two is positive.
	/// </summary>
	[Inspect("IsJump")]
	public float optionalJumpForce = -1;

	[Inspect("IsJump")]
	public float optionalMaxForwardSpeed = -1;

	/// <summary>
	/// Passed as they are to PlayerPowerJumpState, so speed stays -1 unless set.
	/// </summary>
	[Inspect("IsPowerJump")]
	public Vector3 forward;

	[Inspect("IsPowerJump")]
	public float speed = -1;

	[Inspect("IsPowerJump")]
	public Vector3 gravity;

	[Inspect("IsStumble")]
	public PlayerDirection stumbleDirection;

	/// <summary>
	/// Inspector predicates named by the Inspect attributes above, each showing its fields only for
	/// one state.
	/// </summary>
	public bool IsDead()
	{
		return state == PlayerStateType.Dead;
	}

	public bool IsDash()
	{
		return state == PlayerStateType.Dash;
	}

	public bool IsJump()
	{
		return state == PlayerStateType.Jump;
	}

	public bool IsGrind()
	{
		return state == PlayerStateType.Grind;
	}

	public bool IsPowerJump()
	{
		return state == PlayerStateType.PowerJump;
	}

	public bool IsStumble()
	{
		return state == PlayerStateType.Stumble;
	}

    public override bool Play()
    {
        switch (state)
        {
			case PlayerStateType.Dash:
				Player.Instance.Machine.SwitchState(new PlayerDashState(Player.Instance.Machine, Player.Instance, dashDirection));
                break;
			// Dead goes through Player.Die with the chosen DeathType rather than through the
			// machine.
			case PlayerStateType.Dead:
				Player.Instance.Die(death);
                break;
            case PlayerStateType.Fall:
				Player.Instance.Machine.SwitchState(new PlayerFallState(Player.Instance.Machine, Player.Instance));
                break;
            case PlayerStateType.Grind:
				Player.Instance.Machine.SwitchState(new PlayerGrindState(Player.Instance.Machine, Player.Instance, grindPath));
                break;
			case PlayerStateType.Hop:
				Player.Instance.Machine.SwitchState(new PlayerHopState(Player.Instance.Machine, Player.Instance));
                break;
            case PlayerStateType.Jump:
				// Example: force 12 with max speed left at -1 takes the custom path, passing 12,
				// -1 and the player's own gravity.
				if (optionalJumpForce <= 0 && optionalMaxForwardSpeed <= 0)
					Player.Instance.Machine.SwitchState(new PlayerJumpState(Player.Instance.Machine, Player.Instance));
				else
					Player.Instance.Machine.SwitchState(new PlayerJumpState(Player.Instance.Machine, Player.Instance, optionalJumpForce, optionalMaxForwardSpeed, Player.Instance.gravity));
                break;
			case PlayerStateType.PowerJump:
				// Uses this action's gravity field, not the player's.
				Player.Instance.Machine.SwitchState(new PlayerPowerJumpState(Player.Instance.Machine, Player.Instance, forward, speed, gravity));
                break;
			case PlayerStateType.PowerUp:
				// PowerUp and PowerDown go through ForceSwitchState, unlike every other case here.
				Player.Instance.Machine.ForceSwitchState(new PlayerPowerUpState(Player.Instance.Machine, Player.Instance));
                break;
            case PlayerStateType.PowerDown:
				Player.Instance.Machine.ForceSwitchState(new PlayerPowerDownState(Player.Instance.Machine, Player.Instance));
                break;
			case PlayerStateType.Revive:
				Player.Instance.Machine.SwitchState(new PlayerReviveState(Player.Instance.Machine, Player.Instance));
				break;
            case PlayerStateType.Run:
				Player.Instance.Machine.SwitchState(new PlayerRunState(Player.Instance.Machine, Player.Instance));
                break;
            case PlayerStateType.Slam:
				Player.Instance.Machine.SwitchState(new PlayerSlamState(Player.Instance.Machine, Player.Instance, false));
                break;
            case PlayerStateType.Slide:
				Player.Instance.Machine.SwitchState(new PlayerSlideState(Player.Instance.Machine, Player.Instance));
                break;
            case PlayerStateType.Spawn:
				Player.Instance.Machine.SwitchState(new PlayerSpawnState(Player.Instance.Machine, Player.Instance));
                break;
			case PlayerStateType.Stumble:
				Player.Instance.Machine.SwitchState(new PlayerStumbleState(Player.Instance.Machine, Player.Instance, stumbleDirection));
				break;
        }
        // True in every case, including a state with no case, so the action always finishes in one
        // call.
        return true;
    }
}
