/*
 * Releases a held object to physics: each method makes the rigidbody non-kinematic and re-enables
 * its collider, then applies force.
 */
using UnityEngine;

public class MakeDrop : MonoBehaviour
{
    public float dropForce = 10.0f;

    public void Drop()
    {
        rigidbody.isKinematic = false;
        collider.enabled = true;
        // Pushes along the object's own down axis, not world down.
        rigidbody.AddForce(-transform.up * dropForce);
    }

    public void Push(Vector3 position, float force)
    {
        rigidbody.isKinematic = false;
        collider.enabled = true;
        // The explosion radius is fixed at 10 units around the position.
        rigidbody.AddExplosionForce(force,position,10.0f);
    }

    public void AddForce(Vector3 direction, float force)
    {
        rigidbody.isKinematic = false;
        collider.enabled = true;
        rigidbody.AddForce(direction * force,ForceMode.Impulse);
    }
}
