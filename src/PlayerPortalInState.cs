/*
 * Pulls the player into a portal over TIME seconds. The constructor records the start position and
 * a facing toward the portal. Update moves the kinematic body by slerp from that start to the
 * portal's current position. On timeout it enters the portal's special level, teleports the player
 * above the first section's path and switches to falling. The state is invincible; the body is
 * made kinematic on entry and released by Destructor.
 */
using UnityEngine;

public class PlayerPortalInState : PlayerAirState
{

    const float TIME = 1f;

    Portal portal;
    Vector3 origin;
    Quaternion direction;
    /// <summary>
    /// Counts down from TIME; the interpolation fraction is 1 - timer / TIME.
    /// </summary>
    float timer = TIME;

    public PlayerPortalInState(StateMachine machine, Player player, Portal portal)
        : base(machine, player)
    {
        this.portal = portal;


        origin = player.transform.position;

        timer = TIME;

        Vector3 forward = (portal.transform.position - player.transform.position).normalized;

        direction = Quaternion.LookRotation(forward, player.pathNormal);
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

        player.Animator.SetTrigger("ZoneIn");
    }

    public override void Update()
    {
        timer -= Time.fixedDeltaTime;

        // Example: TIME 1 and timer 0.25 give a fraction of 0.75. Vector3.Slerp treats the
        // positions as directions from the world origin, blending both angle and length.
        Vector3 pos = Vector3.Slerp(origin, portal.transform.position, 1f - timer / TIME);

        player.rigidbody.MovePosition(pos);
        player.rigidbody.MoveRotation(direction);

        if (timer <= 0f)
        {

            Manager<LevelGeneratorManager>.Instance.EnterSpecial(portal);

            Path path = portal.Instance.sections[0].path;
            // Arrival is five units along the first section's path and ten units above it in world
            // Y, facing along the path tangent.
            Vector3 pos2 = path.GetPosition(5f) + new Vector3(0f, 10f, 0f);
            Quaternion direction2 = Quaternion.LookRotation(path.GetTangeant(5f), Vector3.up);
            player.Teleport(pos2, direction2);

            Machine.SwitchState(new PlayerFallState(Machine, player));
        }
    }

    public override void Destructor()
    {
        base.Destructor();

        player.Animator.CrossFade("Fall", 0.2f);

        player.rigidbody.isKinematic = false;
    }

}
