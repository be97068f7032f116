/*
 * Main running state. Each Update runs the ground behaviour, sets the RunState animator blend and
 * checks sliding; jump, dash and slam are checked only after any post-landing delay. It also
 * catches the player ending up upside down relative to the path normal and pushes them into
 * falling. Animator speed follows the player's speed factor and is reset to 1 on exit.
 */
using UnityEngine;

public class PlayerRunState : PlayerGroundState
{

    /// <summary>
    /// Set to bounceDelay only when entering from an air state, blocking an instant re-jump after
    /// landing; otherwise it stays zero.
    /// </summary>
    float jumpDelay;

    public PlayerRunState(StateMachine machine, Player player) : base(machine, player) { }

    public override bool InPower
    {
        get { return player.Boosted; }
    }

    public override void Constructor()
    {
        UpdateRunState();

        // IsAssignableFrom matches PlayerAirState and every subclass of it.
        if (typeof(PlayerAirState).IsAssignableFrom(Machine.PreviousState.GetType()))
        {
            jumpDelay = player.bounceDelay;
        }

        base.Constructor();
    }

    public override void Update()
    {

        base.Update();

        if (player.Animator.GetCurrentAnimatorStateInfo(0).IsName("Intro"))
        {
            player.Animator.Play("Run");
        }

        UpdateRunState();

        EvaluateSlide();

        if (jumpDelay > 0f)
        {
            jumpDelay -= Time.fixedDeltaTime;
        }
        else
        {
            EvaluateJump();
            EvaluateDash();
            EvaluateSlam();
        }

        // A negative dot means the player's up axis points against the path normal.
        float test = Vector3.Dot(player.pathNormal, player.transform.up);
        if (test < 0f)
        {
            UDebug.LogError("Player walking on ceiling. Drop! You're not spiderman.");
            player.rigidbody.MovePosition(player.transform.up * 2f + player.transform.position);
            player.rigidbody.MoveRotation(Quaternion.LookRotation(player.pathForward, player.pathNormal));
            Machine.SwitchState(new PlayerFallState(Machine, player));
        }

        player.Animator.speed = player.SpeedFactor + player.runAnimationSpeedOffset;
    }

    void UpdateRunState()
    {
        // Recovery takes priority over powered; RunState 2 is set by the slide state.
        if (player.InRecovery)
        {
            player.Animator.SetFloat("RunState", 3f);
        }
        else if (player.Powered)
        {
            player.Animator.SetFloat("RunState", 1f);
        }
        else
        {
            player.Animator.SetFloat("RunState", 0f);
        }
    }

    public override void Destructor()
    {
        player.Animator.speed = 1f;

        base.Destructor();
    }

}
