/*
 * Throws a frisbee with no throw sound of its own, only the base shot sound if one is set, then a
 * distance-scaled impulse and an optional green flash.
 */
using UnityEngine;

[AdvancedInspector]
public class Frisbee : Projectile
{
    public Frisbee() { }

    public override void Shoot(Vector3 target)
    {
        base.Shoot(target);
       
        this.rigidbody.AddForce(MathUtil.CalculateBestThrowForceForSpeed(
           this.transform.position,
           target,
           (this.speed + Player.Instance.SpeedFactor) * (this.transform.position - target).magnitude/75.0f) , ForceMode.Impulse);

        // The flash runs only when a LightFX instance exists.
        if(LightFX.lightFX){
            LightFX.lightFX.flash(this.transform, Vector3.zero, 4f, Color.green, 100f, 0.1f);
        }
    }
}
