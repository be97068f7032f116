/*
 * Kicks a soccer ball with the kick sound instead of the throw sound, then applies the
 * distance-scaled impulse and an optional green flash.
 */
using UnityEngine;

[AdvancedInspector]
public class SoccerBall : Projectile
{
    public SoccerBall() { }

    public override void Shoot(Vector3 target)
    {
        base.Shoot(target);

        AudioManager.Play("Char_Ball_Kick", this.transform);

         // Impulse mode applies the whole force in one step, as a velocity change scaled by mass.
         this.rigidbody.AddForce(MathUtil.CalculateBestThrowForceForSpeed(
           this.transform.position,
           target,
           (this.speed + Player.Instance.SpeedFactor) * (this.transform.position - target).magnitude/75.0f) , ForceMode.Impulse);

        if(LightFX.lightFX){
            LightFX.lightFX.flash(this.transform, Vector3.zero, 4f, Color.green, 100f, 0.1f);
        }
    }
}
