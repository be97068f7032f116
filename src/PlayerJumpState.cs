/*
 * Standard jump. Constructor sets the launch speed and gravity, using the player's defaults when
 * the constructor values are zero. Update blends in air control, opens hop, dash and slam after an
 * input delay, and switches to running on landing. Steering has no effect for the first
 * jumpControlDelay seconds, then ramps linearly to full over the next jumpControlDelay. A height
 * check kills the player when they are too far from the ground hit point.
 */
using UnityEngine;

public class PlayerJumpState : PlayerAirState
{

    /// <summary>
    /// Zero means use player.Stat.jumpVelocity.
    /// </summary>
    float verticalVelocity;
    /// <summary>
    /// Zero selects the AirMotion overloads that take no custom forward speed or gravity.
    /// </summary>
    float maxFowardVelocity;
    /// <summary>
    /// Zero is replaced by player.gravity in Constructor.
    /// </summary>
    float gravity;
    float controlTimer;
    float inputTimer;

    public PlayerJumpState(StateMachine machine, Player player)
        : base(machine, player) { }

    public PlayerJumpState(StateMachine machine, Player player, float verticalVelocity, float maxFowardVelocity, float gravity)
        : base(machine, player)
    {
        this.verticalVelocity = verticalVelocity;
        this.maxFowardVelocity = maxFowardVelocity;
        this.gravity = gravity;
    }

    public override bool InPower
    {
        get { return player.Boosted; }
    }

    public override void Constructor()
    {
        player.Animator.CrossFade("Jump", 0.2f);

        base.Constructor();

        if (verticalVelocity == 0f)
        {
            player.verticalVelocity = player.Stat.jumpVelocity;
        }
        else
        {
            player.verticalVelocity = verticalVelocity;
        }

        if (gravity == 0f)
        {
            gravity = player.gravity;
        }

        player.Visual.GetComponent<FxAnimation_Trigger>().JumpFx();

        inputTimer = player.jumpInputDelay;
        controlTimer = 0f;

        Manager<StatsManager>.Instance.Jumped();
    }

    public override void Update()
    {
        AirOrientation();

        // Control Motion
        controlTimer += Time.fixedDeltaTime;
        if (controlTimer > player.jumpControlDelay)
        {
            // Example: with a delay of 0.2 and controlTimer 0.3, the clamp gives 0.1 and dividing
            // gives 0.5; from 0.4 on the factor stays at 1.
            float factor = Mathf.Clamp(controlTimer - player.jumpControlDelay, 0f, player.jumpControlDelay);
            factor /= player.jumpControlDelay;

            if (maxFowardVelocity != 0f)
            {
                AirMotion(maxFowardVelocity, gravity, factor);
            }
            else
            {
                AirMotion(factor);
            }
        }
        else
        {
            if (maxFowardVelocity != 0f)
            {
                AirMotion(maxFowardVelocity, gravity, 0f);
            }
            else
            {
                AirMotion(0f);
            }

        }

        // Test Jump
        inputTimer -= Time.fixedDeltaTime;
        // Hop, dash and slam are evaluated only after jumpInputDelay has run out.
        if (inputTimer < 0f)
        {
            EvaluateHop();
            EvaluateDash();
            EvaluateSlam();
        }

        // Releasing the input clears buffered presses and zeroes the timer, so the next Update
        // drops it below zero and opens the follow-up moves early.
        if (player.Input.Released())
        {
            player.Input.ClearBuffer();
            inputTimer = 0f;
        }

        RaycastHit hit;
        bool ground = TestGround(out hit);

        // When TestHeight is true, being more than 10 units (100 squared) from the ground hit
        // point counts as a fatal fall.
        if (TestHeight())
        {
            // Can't fall but too far from ground.
            if ((player.transform.position - hit.point).sqrMagnitude > 100f)
                player.Die(DeathType.Fall);
        }

        if (player.verticalVelocity <= player.groundLandingSpeed && ground)
        {
            Machine.SwitchState(new PlayerRunState(Machine, player));
        }

    }

    public override void Destructor()
    {
    }

}
