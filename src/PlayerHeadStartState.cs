/*
 * Carries the player along the path, invincible and with the state machine locked, until the score
 * distance has grown by the amount given to the constructor, then switches to falling. Constructor
 * starts the comet effect, records the starting distance, lifts the player two units off the path
 * and widens the capsule. Update turns the body so its up axis points along the path and moves
 * along it, with sideways steering. Destructor restores the visual, grants timed invincibility and
 * shrinks the collider back.
 */
using UnityEngine;

public class PlayerHeadStartState : PlayerAirState
{

    /// <summary>
    /// Score distance to cover, measured from start, before the state ends.
    /// </summary>
    float distance;
    /// <summary>
    /// ScoreManager distance recorded on entry and compared with start + distance in Update.
    /// </summary>
    float start;

    public PlayerHeadStartState(StateMachine machine, Player player, float distance)
        : base(machine, player)
    {
        this.distance = distance;
    }

    public override bool Invincible
    {
        get { return true; }
    }

    public override bool InPower
    {
        get { return true; }
    }

    public override bool CanShot
    {
        get { return false; }
    }

    public override bool CanPowerUp
    {
        get { return false; }
    }

    public override void Constructor()
    {
        base.Constructor();

        player.Visual.GetComponent<FxAnimation_Trigger>().StartCometFx();
        player.Animator.SetTrigger("PowerJump");

        Manager<StatsManager>.Instance.Cometed();

        // Cleared again in Update just before the switch to PlayerFallState.
        Machine.Locked = true;

        start = Manager<ScoreManager>.Instance.Distance;

        // The two-unit lift and the 2-unit radius are undone by Destructor, which sets the radius
        // back to 0.5.
        player.rigidbody.MovePosition(player.transform.position + player.pathNormal * 2f);
        ((CapsuleCollider)(object)player.collider).radius = 2f;
    }

    public override void Update()
    {
        // Forward is -pathNormal and up is pathForward, so transform.up below moves the player
        // forward along the path.
        player.rigidbody.MoveRotation(Quaternion.LookRotation(-player.pathNormal, player.pathForward));

        // Twice maxRunSpeed per second; e.g. maxRunSpeed 20 with a 0.02 s fixed step advances 0.8
        // units per call.
        Vector3 vertical = player.transform.up * player.Stat.maxRunSpeed * 2f * Time.fixedDeltaTime;

        // Test move horizontal
        float offset = EvaluateMove(true);

        vertical += Vector3.Cross(player.pathNormal, player.pathForward).normalized * offset;

        player.rigidbody.MovePosition(vertical + player.transform.position);

        // Example: start 120 and distance 50 end the state once the score distance reaches 170.
        if (Manager<ScoreManager>.Instance.Distance >= start + distance)
        {
            Machine.Locked = false;
            // Turns the player back upright along the path before falling.
            player.rigidbody.MoveRotation(Quaternion.LookRotation(player.pathForward, player.pathNormal));
            Machine.SwitchState(new PlayerFallState(Machine, player));
        }

    }

    public override void Destructor()
    {
        base.Destructor();
        player.ResetVisual();
        player.MakeInvincible(player.invincibleTime);
        player.Visual.GetComponent<FxAnimation_Trigger>().StopCometFx();

        ((CapsuleCollider)(object)player.collider).radius = 0.5f;
    }

}
