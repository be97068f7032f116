/*
 * Ground state that plays the power-up animation for 3.3 seconds with shooting disabled. It then
 * goes back to the spawn state if it came from there, otherwise to running. Leaving sets StatIndex
 * to 1, triggers a power-mode explosion at the player and records the power-up in stats.
 */
using UnityEngine;

public class PlayerPowerUpState : PlayerGroundState
{

    const float LENGTH = 3.3f;
    public float timer;

    public PlayerPowerUpState(StateMachine machine, Player player) : base(machine, player) { }

    public override bool CanShot
    {
        get { return false; }
    }

    public override void Constructor()
    {
        base.Constructor();

        player.Animator.SetTrigger("PowerUp");
    }

    public override void Update()
    {
        timer += Time.fixedDeltaTime;

        if (timer >= LENGTH)
        {
            if (Machine.PreviousState is PlayerSpawnState)
            {
                // Reuses the earlier spawn state instance rather than creating a new one.
                Machine.SwitchState(Machine.PreviousState);
            }
            else
            {
                Machine.SwitchState(new PlayerRunState(Machine, player));
            }
        }
    }

    public override void Destructor()
    {
        // Runs on every exit, whichever state follows.
        player.StatIndex = 1;

        GPI.Explode(null, player.transform.position, player.powerModeExplosion, 0f, 0f);

        Manager<StatsManager>.Instance.PoweredUp();

        base.Destructor();
    }

}
