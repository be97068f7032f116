/*
 * Launches a vortex ball facing the player's forward rather than the target, with the
 * distance-scaled impulse and no sound or flash of its own.
 */
using UnityEngine;

[AdvancedInspector]
public class VortexBall : Projectile
{
    public VortexBall() { }

    public override void Shoot(Vector3 target)
    {
        base.Shoot(target);
       
        // Make it look towards ur target
        this.transform.forward = Player.Instance.transform.forward;
        // Launch it towards target
        this.rigidbody.AddForce(MathUtil.CalculateBestThrowForceForSpeed(
           this.transform.position,
           target,
           (this.speed + Player.Instance.SpeedFactor) * (this.transform.position - target).magnitude/75.0f) , ForceMode.Impulse);
    }
}
