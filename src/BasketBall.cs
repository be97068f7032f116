/*
 * Throws a basketball after the base activation, with a throw sound, an impulse toward the target
 * and an optional green flash.
 */
using UnityEngine;

[AdvancedInspector]
public class BasketBall : Projectile
{
    public BasketBall() { }

    public override void Shoot(Vector3 target)
    {
        base.Shoot(target);

        AudioManager.Play("Char_Ball_Throw", this.transform);

        // Speed grows with distance: speed 10, SpeedFactor 5 and a 30-unit throw give 15 * 30 / 75
        // = 6.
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
