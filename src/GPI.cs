/*
 * Base of the gameplay items placed on the track. The player's trigger calls Use on them, and
 * projectiles, waves and explosions call Hit. Explode hits every item within damageRadius and
 * pushes loose objects (MakeDrop) within pushRadius.
 */
using UnityEngine;

public class GPI : MonoBehaviour
{
    public virtual void Hit(object sender, int damage)
    {
    }

    public virtual void Use(object sender)
    {
    }

    public static void Explode(object sender, Vector3 center, float damageRadius, float pushRadius, float pushForce)
    {
        foreach (Collider collider in Physics.OverlapSphere(center, damageRadius))
        {
            foreach (GPI gpi in collider.GetComponents<GPI>())
            {
                gpi.Hit(sender, 0);
            }
        }
        foreach (Collider collider in Physics.OverlapSphere(center, pushRadius))
        {
            foreach (MakeDrop drop in collider.GetComponents<MakeDrop>())
            {
                drop.Push(center, pushForce);
            }
        }
    }
}
