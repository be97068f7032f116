/*
 * Stumble after a hit. It plays a directional stumble animation, shows RunState 3 and cancels
 * upward speed. Each step then moves forward at the current speed and either sticks to the ground
 * or falls under gravity. After stumbleTime seconds it switches to running if grounded on that
 * step, otherwise to falling.
 */
using UnityEngine;

public class PlayerStumbleState : PlayerAirState
{

    PlayerDirection direction;
    float timer;
    bool grounded;

    public PlayerStumbleState(StateMachine machine, Player player, PlayerDirection direction) : base(machine, player)
    {

        this.direction = direction;
    }

    public override void Constructor()
    {

        AudioManager.Play("Char_StumbleHit", player.transform);

        if (direction == PlayerDirection.Left)
        {
            player.Animator.CrossFade("StumbleLeft", 0.2f);
        }
        else if (direction == PlayerDirection.Right)
        {
            player.Animator.CrossFade("StumbleRight", 0.2f);
        }
        else if (direction == PlayerDirection.Middle)
        {
            player.Animator.CrossFade("StumbleForward", 0.2f);
        }

        player.Animator.SetFloat("RunState", 3f);

        // Only upward speed is cleared, so a stumble while falling keeps its downward speed.
        if (player.verticalVelocity > 0)
        {
            player.verticalVelocity = 0f;
        }
    }

    public override void Update()
    {

        Vector3 test = player.transform.forward * Time.fixedDeltaTime * player.CurrentSpeed;

        Vector3 pos = player.transform.position + test;
        RaycastHit hit = new RaycastHit();
        // Ground is sought only once vertical speed is at or below groundLandingSpeed, probing
        // from two units above the predicted position.
        if (player.verticalVelocity <= player.groundLandingSpeed &&
                GetGroundNormal(pos + player.transform.up * 2f, out hit))
        {
            // groundDistanceMin is compared with a squared distance.
            if ((pos - hit.point).sqrMagnitude <= player.groundDistanceMin)
            {
                grounded = true;
            }
            else
            {
                grounded = false;
            }
        }
        else
        {
            grounded = false;
        }

        if (grounded)
        {
            // The hit was probed at the forward-shifted position, so snapping to it also advances
            // the player.
            player.transform.position = hit.point;
        }
        else
        {

            AirOrientation();

            player.verticalVelocity -= Time.fixedDeltaTime * player.gravity;
            // The negations cancel, so negative vertical speed moves the player down along their
            // own up axis.
            test += -player.transform.up * Time.fixedDeltaTime * -player.verticalVelocity;

            player.rigidbody.MovePosition(player.transform.position + test);
        }

        timer += Time.fixedDeltaTime;
        // The timer runs whether grounded or not; grounding on the timeout step picks the next
        // state.
        if (timer >= player.Stat.stumbleTime)
        {
            if (grounded)
            {
                Machine.SwitchState(new PlayerRunState(Machine, player));
            }
            else
            {
                Machine.SwitchState(new PlayerFallState(Machine, player));
            }
        }
    }

}
