/*
 * Action that places the reference object relative to destination, or at absolute values when
 * destination resolves to nothing, and finishes in one call. The position and rotation flags
 * choose which parts are written. An unresolved reference finishes with no change.
 */
using UnityEngine;

namespace EvveRen.Logic
{
    /// <summary>
    /// Apply a transformation to the target.
    /// Use the reference to mark the dependancy when not using
    /// the root object of the logic.
    /// </summary>
    [AddComponentMenu("")]
    [AdvancedInspector]
    [Descriptor(Name = "Set Transform")]
    public class SetTransformAction : LogicAction 
    {
        [Inspect]
        public LogicReference reference = null;
        [Inspect]
        public LogicReference destination = null;
        [Inspect("IsPosition")]
        public Vector3 positionOffset = Vector3.zero;
        [Inspect]
        public bool rotation = false;
        [Inspect("IsRotation")]
        public Quaternion rotationOffset;
        [Inspect]
        public bool position = true;
        [Inspect]
        public bool activate = true;

        public bool IsPosition()
        {
            return this.position;
        }

        public bool IsRotation()
        {
            return this.rotation;
        }

        public override bool Play()
        {
            // Check
            GameObject target = (GameObject)this.reference;
            GameObject destination = (GameObject)this.destination;

            if(!target)
            {
                return true;
            }

            // Apply transformation
            if(destination)
            {
                if(this.position)
                {
                    // The offset is in the destination's local space, so its rotation and scale
                    // apply. With the destination at (10, 0, 0), no rotation, unit scale and an
                    // offset of (0, 1, 0), the result is (10, 1, 0).
                    target.transform.position = destination.transform.TransformPoint(positionOffset);
                }

                if(this.rotation)
                {
                    // Multiplying on the right applies the offset in the destination's local
                    // frame.
                    target.transform.rotation = destination.transform.rotation * this.rotationOffset;
                }
            }
            else
            {
                if(this.position)
                {
                    // Without a destination, the offsets are used as world position and rotation.
                    target.transform.position = this.positionOffset;
                }

                if(this.rotation)
                {
                    target.transform.rotation = this.rotationOffset;
                }
            }

            return true;
        }
    }
}
