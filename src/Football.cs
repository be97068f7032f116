/*
 * Throws a football the same way: base activation, throw sound, a distance-scaled impulse at the
 * target and an optional green flash.
 */
using UnityEngine;

[AdvancedInspector]
public class Football : Projectile
{
    public Football() { }

    public override void Shoot(Vector3 target)
    {
        base.Shoot(target);

        AudioManager.Play("Char_Ball_Throw", this.transform);

        // Dividing the distance by 75 makes a 75-unit throw use exactly speed plus SpeedFactor.
        this.rigidbody.AddForce(MathUtil.CalculateBestThrowForceForSpeed(
           this.transform.position,
           target,
           (this.speed + Player.Instance.SpeedFactor) * (this.transform.position - target).magnitude / 75.0f), ForceMode.Impulse);

        if (LightFX.lightFX)
        {
            LightFX.lightFX.flash(this.transform, Vector3.zero, 4f, Color.green, 100f, 0.1f);
        }
    }
}
