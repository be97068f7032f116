/*
 * When hit, a GPI obstacle hands itself to physics and marks itself destroyed, ignoring sender and
 * damage.
 */
using UnityEngine;

public class Obstacle : GPI {

    public ObstacleStrength strength;
    protected bool destroyed = false;

    public bool Destroyed
    {
        get { return destroyed; }
    }

    public override void Hit(object sender, int damage)
    {
        rigidbody.isKinematic = false;
        destroyed = true;
    }
}
