/*
 * Airborne hop that holds vertical speed at zero for hopDelay, applies hopVelocity once, and
 * returns to running on landing. Constructor plays the hop animation and spawns the double-jump
 * object, which Destructor unspawns.
 */
using UnityEngine;

public class PlayerHopState : PlayerAirState
{

    /// <summary>
    /// Counts down from hopDelay; the upward impulse fires when it reaches zero.
    /// </summary>
    float timer;
    /// <summary>
    /// Makes sure the impulse fires only once and that landing is checked only after it.
    /// </summary>
    bool hopped;

    public PlayerHopState(StateMachine machine, Player player) : base(machine, player) { }

    public override bool InPower
    {
        get { return player.Boosted; }
    }

    public override void Constructor()
    {
        base.Constructor();

        player.Animator.SetFloat("DoubleJump", (float)player.hop);
        player.Animator.SetTrigger("Hop");
        player.Visual.GetComponent<FxAnimation_Trigger>().FlipFx();

        timer = player.Stat.hopDelay;

        Manager<StatsManager>.Instance.Hoped(player.hop);

        player.verticalVelocity = 0f;

        if (Player.Instance.doubleJump != null)
        {
            Player.Instance.doubleJump.Spawn();
        }
    }

    public override void Update()
    {
        timer -= Time.fixedDeltaTime;

        if (timer <= 0f && !hopped)
        {
            player.verticalVelocity = player.Stat.hopVelocity;
            hopped = true;
        }

        AirOrientation();
        AirMotion();

        EvaluateSlam();
        EvaluateDash();

        // Requiring hopped prevents an early switch back to running before the impulse has fired.
        if (hopped && player.verticalVelocity <= player.groundLandingSpeed && TestGround())
        {
            Machine.SwitchState(new PlayerRunState(Machine, player));
        }
    }

    public override void Destructor()
    {
        base.Destructor();

        if (Player.Instance.doubleJump != null)
        {
            Player.Instance.doubleJump.Unspawn();
        }
    }

}
