/*
 * Destroys any GPI-tagged object carrying a Crate component when it touches this object, logging
 * the tag of every contact.
 */
using UnityEngine;

public class LaserCrateCollision : MonoBehaviour
{
    void OnCollisionEnter(Collision coll)
    {
        UDebug.Log(coll.gameObject.tag);

        if (coll.gameObject.tag == "GPI" && coll.gameObject.GetComponent<Crate>())
        {
            Destroy(coll.gameObject);
        }
    }
    /// <summary>
    /// Same check as the collision path, so crates are removed even when a trigger collider is
    /// involved.
    /// </summary>
    void OnTriggerEnter(Collider coll)
    {
        UDebug.Log(coll.gameObject.tag);

        if (coll.gameObject.tag == "GPI" && coll.gameObject.GetComponent<Crate>())
        {
            Destroy(coll.gameObject);
        }
    }
}
