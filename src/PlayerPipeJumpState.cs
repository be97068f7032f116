/*
 * Jump off a surface in a chosen direction. Constructor sets the animator's PipeJump side and the
 * launch speed. Update moves the player forward and along the path normal under gravity, and
 * switches to running when descending onto ground. The distance field balances how far the jump
 * climbed against how far it has come down. Orientation snaps back to path-upright only once the
 * player is falling fast and that balance has reached zero.
 */
using UnityEngine;

public class PlayerPipeJumpState : PlayerAirState
{

    /// <summary>
    /// Added while rising and subtracted while falling; zero or less means the descent has matched
    /// the climb.
    /// </summary>
    float distance;
    PlayerDirection direction;

    public PlayerPipeJumpState(StateMachine machine, Player player, PlayerDirection direction) : base(machine, player)
    {
        this.direction = direction;
    }

    public override bool AirCamera
    {
        get { return false; }
    }

    public override void Constructor()
    {
        if (direction == PlayerDirection.Left)
        {
            player.Animator.SetInteger("PipeJump", -1);
        }
        else if (direction == PlayerDirection.Right)
        {
            player.Animator.SetInteger("PipeJump", 1);
        }
        base.Constructor();

        player.verticalVelocity = player.Stat.jumpVelocity;

        Manager<StatsManager>.Instance.Jumped();
    }

    public override void Update()
    {
        Orientation();
        Motion();

        RaycastHit hit;
        bool ground = TestGround(out hit);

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

    void Motion()
    {

        // test fall due to gravity
        Vector3 test = player.transform.forward * Time.fixedDeltaTime * player.CurrentSpeed;

        if (player.verticalVelocity > 0)
        {
            // Rising uses gravity scaled by counterGravity; falling uses plain gravity.
            player.verticalVelocity -= Time.fixedDeltaTime * player.gravity * player.counterGravity;
        }
        else
        {
            player.verticalVelocity -= Time.fixedDeltaTime * player.gravity;
        }

        // The two negations cancel, so positive vertical speed moves along pathNormal, scaled by
        // 1.2.
        test += -player.pathNormal * Time.fixedDeltaTime * -player.verticalVelocity * 1.2f;

        if (player.verticalVelocity > 0)
        {
            // Counts the whole step, forward part included; e.g. a step of 0.4 forward and 0.3
            // vertical adds 0.5.
            distance += test.magnitude;
        }
        else
        {
            distance -= test.magnitude;
        }

        player.rigidbody.MovePosition(player.transform.position + test);
    }

    void Orientation()
    {

        // Requires falling at 10 or more and a non-positive distance balance.
        if (player.verticalVelocity <= -10f && distance <= 0f)
        {
            player.rigidbody.MoveRotation(Quaternion.LookRotation(player.pathForward, player.pathNormal));
        }
    }

    public override void Destructor()
    {

        player.Animator.SetInteger("PipeJump", 0);

    }

}
