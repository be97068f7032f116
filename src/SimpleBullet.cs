/*
 * Treats the Shoot argument as a direction, faces along it and pushes with a continuous-mode force
 * of speed plus 100.
 */
using UnityEngine;

public class SimpleBullet : Projectile {
    public SimpleBullet() { }

    public override void Shoot(Vector3 forward)
    {
        base.Shoot(forward);

        this.transform.forward = forward;
        this.rigidbody.AddForce(forward * (this.speed + 100f));
    }
}
