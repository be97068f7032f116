/*
 * Drives a trampoline bounce: the constructor sets the upward velocity, and each Update applies
 * the state's own gravity, moves the body forward at a fixed speed plus sideways input, and after
 * a short delay raycasts for ground so it can land in the run state. Hop, dash and slam inputs are
 * only read once the player's input delay has passed.
 */
using UnityEngine;

/// <summary>
/// Player is launched upwards before landing again
/// </summary>
public class PlayerTrampolineJumpState : PlayerAirState
{
    /// <summary>
    /// Seconds of fixed steps before ground checks begin, so the launch itself is never taken as a
    /// landing.
    /// </summary>
    const float GROUND_DELAY = 0.5f;
    private float speed;
    private float gravity;
    private float timer;
    private float inputTimer;

    /// <summary>
    /// Each direction has its own speed unrelated to player speed
    /// </summary>
    public PlayerTrampolineJumpState(StateMachine machine, Player player, float impulse, float speed, float gravity)
        : base(machine, player)
    {
        this.gravity               = gravity;
        this.speed                 = speed;
        // Set here rather than in Constructor; Constructor only resets the timers and the
        // animation.
        player.verticalVelocity    = impulse;
    }
    public override bool InPower
    {
        get { return true; }
    }
    public override bool CanShot
    {
        get { return false; }
    }
    public override void Constructor()
    {
        base.Constructor();

        timer = 0;
        inputTimer = player.jumpInputDelay;
        player.Animator.CrossFade("Jump", 0.2f);
    }
    public override void Update()
    {
        // Subtract our gravity from speed since it doesn't depend on speed
        player.verticalVelocity -= gravity * Time.fixedDeltaTime;

        // Move by speed on each axis
        Vector3 movementDelta = (player.transform.forward * speed + player.transform.up * player.verticalVelocity) * Time.fixedDeltaTime; 

        // Allow sidways motion during jump
        movementDelta += player.transform.right * EvaluateMove(false);

        player.rigidbody.MovePosition(player.transform.position + movementDelta);

        // Give ourselves a little bit of time before landing checks to prevent instantly coming down
        if (timer > GROUND_DELAY)
        {

            // Cast down to see if we've hit the ground
            var groundRay = new Ray(player.transform.position + player.transform.up * 2, -player.transform.up);
            RaycastHit groundHit;
            if (Physics.Raycast(groundRay, out groundHit, 25, player.rayMask))
            {
                // This compares a squared distance, so groundDistanceMin acts as a squared length,
                // and the measured distance includes the 2-unit offset.
                if ((groundRay.origin - groundHit.point).sqrMagnitude <= player.groundDistanceMin)
                {
                    // Aligns to the path direction with the ground normal as up, then snaps onto
                    // the hit point.
                    player.rigidbody.MoveRotation(Quaternion.LookRotation(player.pathForward, groundHit.normal));
                    player.rigidbody.MovePosition(groundHit.point);
                    this.Machine.SwitchState(new PlayerRunState(this.Machine, this.player));
                }
            }
        }
        else
        {
            // timer stops growing once it passes GROUND_DELAY, because only this branch increments
            // it.
            timer += Time.fixedDeltaTime;
        }


        // Early out power conditions from inputs
        // Landing conditions are ignored as we don't want to allow immediate
        // landing after a trampoline bounce
        inputTimer -= Time.fixedDeltaTime;
        if (inputTimer < 0)
        {
            EvaluateHop();
            EvaluateDash();
            EvaluateSlam();  
        }
    }
    public override void Destructor()
    {
    }   
}
