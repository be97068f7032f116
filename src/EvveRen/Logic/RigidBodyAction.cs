/*
 * Action that sets isKinematic on the Rigidbody of each resolved reference in rigidBodies, then
 * finishes in one call. References that resolve to nothing, or to objects without a Rigidbody, are
 * skipped.
 */
using UnityEngine;

namespace EvveRen.Logic
{
    /// <summary>
    /// Set an actor rigidbody.
    /// </summary>
    [Descriptor(Name = "Set RigidBody")]
    [AdvancedInspector]
    [AddComponentMenu("")]
    public class RigidBodyAction : LogicAction
    {
        [Inspect]
        public LogicReference[] rigidBodies = null;
        [Inspect]
        public bool isKinematic = false;

        public override bool Play()
        {
            foreach(LogicReference lr in this.rigidBodies)
            {
                GameObject go = (GameObject)lr;
                if(go != null)
                {
                    Rigidbody rigidBody = go.GetComponent<Rigidbody>();
                    // Unity's bool conversion also treats a destroyed component as missing.
                    if(rigidBody)
                    {
                        rigidBody.isKinematic = this.isKinematic;
                    }
                }
            }
            return true;
        }
    }
}
