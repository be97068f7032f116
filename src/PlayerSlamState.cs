/*
 * Slam move. Vertical speed is held at zero for slamHangTime, then the player drops at
 * slamVelocity until the ground test succeeds, and Slam is called. Slam reads the constructor's
 * ground flag: when it is set, a DELAY-second wait precedes running; otherwise the state switches
 * to running at once. Forward motion and sideways air control apply every step. Destructor fires
 * the player's slam hook and the slam effect.
 */
using UnityEngine;

public class PlayerSlamState : PlayerAirState
{

    float time;
    /// <summary>
    /// Set once the hang time ends; from then on the player is dropping.
    /// </summary>
    bool hanged;
    /// <summary>
    /// In Update, a local of the same name holds this step's ground test; only Slam reads this
    /// field.
    /// </summary>
    bool ground;
    bool touched;
    /// <summary>
    /// Example: 0.18 s is 9 steps at a 0.02 s fixed step.
    /// </summary>
    const float DELAY = 0.18f;

    public PlayerSlamState(StateMachine machine, Player player, bool ground) : base(machine, player)
    {
        this.ground = ground;
    }

    public override bool InPower
    {
        get { return true; }
    }

    public override void Constructor()
    {
        player.slamTimer = player.Stat.slamCooldown;

        player.verticalVelocity = 0f;

        player.Animator.SetTrigger("Slam");

        AudioManager.Play("Char_SlamTravel", player.transform);

        Manager<StatsManager>.Instance.Slamed();
    }

    public override void Update()
    {
        AirOrientation();

        Vector3 test = player.transform.forward * Time.fixedDeltaTime * player.CurrentSpeed;

        RaycastHit hit;
        bool ground = TestGround(out hit);

        // time counts up during the hang and is reused as a countdown after impact.
        if (touched)
        {
            time -= Time.fixedDeltaTime;

            if (time <= 0f)
            {
                Machine.SwitchState(new PlayerRunState(Machine, player));
            }
        }
        else
        {
            // Test horizontal motion
            if (!hanged)
            {
                time += Time.fixedDeltaTime;

                player.verticalVelocity = 0f;

                if (time >= player.Stat.slamHangTime)
                {
                    hanged = true;

                    // Slam
                    if (ground)
                    {
                        Slam();
                    }
                    else
                    {
                        player.verticalVelocity = -player.Stat.slamVelocity;
                    }
                }
            }
            else
            {
                if (ground)
                {
                    Slam();
                }
            }

            if (!ground)
            {
                // With groundUnder set the drop follows the player's own up axis, otherwise the
                // path normal.
                if (groundUnder)
                {
                    // The negations cancel; e.g. verticalVelocity -40 at 0.02 s moves 0.8 units
                    // down.
                    test += -player.transform.up * Time.fixedDeltaTime * -player.verticalVelocity;
                }
                else
                {
                    test += -player.pathNormal * Time.fixedDeltaTime * -player.verticalVelocity;
                }
            }
        }

        test += player.transform.right * (EvaluateMove(true) * player.Stat.airControl);

        if (ground)
        {
            // On ground the move is based at the hit point, keeping the player on the surface.
            player.rigidbody.MovePosition(hit.point + test);
        }
        else
        {
            player.rigidbody.MovePosition(player.transform.position + test);
        }

        if (TestHeight())
        {
            // Can't fall but too far from ground.
            if ((player.transform.position - hit.point).sqrMagnitude > 100f)
                player.Die(DeathType.Fall);
        }
    }

    void Slam()
    {
        player.SlamShake();

        if (ground)
        {
            touched = true;
            time = DELAY;
        }
        else
        {
            Machine.SwitchState(new PlayerRunState(Machine, player));
        }
    }

    public override void Destructor()
    {
        base.Destructor();

        player.Slamed();
        SlamEffect();
    }

}
