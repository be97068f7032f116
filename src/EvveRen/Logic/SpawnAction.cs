/*
 * Action that creates the instance of a Spawner actor from its Template and places it. The
 * position and rotation offsets are added to the target's world position and Euler angles, or used
 * as absolute values when no target resolves. Play finishes only once the actor has an instance,
 * so with no template it keeps returning false.
 */
using System;
using UnityEngine;

namespace EvveRen.Logic
{
    /// <summary>
    /// A simple action to spawn a spawner actor.
    /// </summary>
    [Descriptor(Name = "Spawn Actor")]
    [AdvancedInspector]
    [AddComponentMenu("")]
    class SpawnAction : LogicAction
    {
        [Inspect]
        public LogicReference target = null;
        [SerializeField]
        private Vector3 positionOffset = Vector3.zero;
        [SerializeField]
        private Vector3 rotationOffset = Vector3.zero;

        [Inspect]
        public Vector3 Position
        {
            set
            {
                this.positionOffset = value;
            }
            get
            {
                return this.positionOffset;
            }
        }

        [Inspect]
        public Vector3 Rotation
        {
            set
            {
                this.rotationOffset = value;
            }
            get
            {
                return this.rotationOffset;
            }
        }

        public override bool Play()
        {
            if(this.actor.Type != LogicActor.LogicActorType.Spawner)
            {
                // Other actor types have nothing to spawn and count as done.
                return true;
            }

            // Spawn the current spawner actor
            if(this.actor.Instance == null
                && this.actor.Template != null)
            {
                // This is skipped when an instance already exists, so repeated calls spawn one
                // object. The Instance setter accepts the assignment because the type is Spawner.
                this.actor.Instance = (GameObject)GameObject.Instantiate(this.actor.Template);

                GameObject center = (GameObject)this.target;
                if(center != null)
                {
                    // Offsets add component-wise: a target at (1, 2, 3) with Position (0, 1, 0)
                    // puts the copy at (1, 3, 3). Rotation adds the same way in Euler degrees.
                    this.actor.Instance.transform.position = new Vector3(center.transform.position.x + this.Position.x,
                        center.transform.position.y + this.Position.y, center.transform.position.z + this.Position.z);
                    this.actor.Instance.transform.eulerAngles = new Vector3(center.transform.eulerAngles.x + this.Rotation.x,
                        center.transform.eulerAngles.y + this.Rotation.y, center.transform.eulerAngles.z + this.Rotation.z);
                }
                else
                {
                    this.actor.Instance.transform.position = this.Position;
                    this.actor.Instance.transform.eulerAngles = this.Rotation;
                }
            }

            // Finish if we got an instance
            return (this.actor.Instance != null);
        }
    }
}
