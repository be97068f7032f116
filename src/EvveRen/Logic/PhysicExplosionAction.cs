/*
 * Action that applies an explosion force from the origin reference's position to every rigidbody
 * with a collider inside range, then finishes. An unresolved origin finishes with no effect.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EvveRen.Logic
{
    /// <summary>
    /// Reproduce an exposion effect using physics.
    /// </summary>
    [AdvancedInspector]
    [Descriptor(Name = "Physic Explosion")]
    [AddComponentMenu("")]
    public class PhysicExplosionAction : LogicAction
    {
        [Inspect]
        public LogicReference origin = null;
        [Inspect]
        public float force = 0f;
        [Inspect]
        public float range = 0f;

        public override bool Play()
        {
            // Check
            GameObject center = (GameObject)this.origin;
            if(center == null)
            {
                return true;
            }

            Vector3 point = center.transform.position;

            // Search for rigidbodies
            Collider[] found = Physics.OverlapSphere(point, this.range);
            // A rigidbody with several colliders in the sphere appears several times in found; the
            // set makes sure it is pushed once.
            HashSet<Rigidbody> pushed = new HashSet<Rigidbody>();
            foreach(Collider col in found)
            {
                Rigidbody rig = col.attachedRigidbody;
                if(rig != null && pushed.Add(rig))
                {
                    // Boom !
                    rig.AddExplosionForce(this.force, point, this.range);
                }
            }

            return true;
        }
    }
}
