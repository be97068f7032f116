/*
 * Exits a portal. After one second, with air motion still applied, it teleports the kinematic body
 * to the portal's exit point in world space. Once the player is within two units of that point, it
 * leaves the special level, switches to falling and revives the player. If the distance check
 * fails, the teleport is retried on the next Update.
 */
using UnityEngine;

public class PlayerPortalOutState : PlayerAirState
{

    Portal portal;
    /// <summary>
    /// Counts down one second before the exit teleport is attempted.
    /// </summary>
    float timer = 1f;

    public PlayerPortalOutState(StateMachine machine, Player player, Portal portal)
        : base(machine, player)
    {
        this.portal = portal;
    }

    public override bool InPower
    {
        get { return true; }
    }

    public override bool Invincible
    {
        get { return true; }
    }

    public override bool CanShot
    {
        get { return false; }
    }

    public override bool AirCamera
    {
        get { return false; }
    }

    public override void Constructor()
    {
        base.Constructor();

        player.rigidbody.isKinematic = true;

        player.Animator.SetTrigger("ZoneOut");
    }

    public override void Update()
    {
        timer -= Time.fixedDeltaTime;

        AirMotion();

        if (timer <= 0f)
        {
            player.Teleport(portal.transform.TransformPoint(portal.exit), portal.transform.rotation);

            if (Vector3.Distance(player.transform.position, portal.transform.TransformPoint(portal.exit)) < 2f)
            {

                Manager<LevelGeneratorManager>.Instance.ExitSpecial();

                Machine.SwitchState(new PlayerFallState(Machine, player));

                player.Revive();

            }
        }

    }

    public override void Destructor()
    {
        base.Destructor();

        player.Animator.CrossFade("Fall", 0.2f);
        player.rigidbody.isKinematic = false;
    }

}
