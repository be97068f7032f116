/*
 * Action that instantiates template at the actor's instance position and rotation, optionally
 * parents the copy to that instance and adds SelfDestructFX to it, then finishes. A missing
 * instance or template skips the spawn but still finishes.
 */
using UnityEngine;

namespace EvveRen.Logic
{
    /// <summary>
    /// Spawn a particle in the scene.
    /// </summary>
    [AdvancedInspector]
    [Descriptor(Name = "Particule Spawn")]
    [AddComponentMenu("")]
    public class ParticleSpawnAction : LogicAction
    {
        [Inspect]
        [SerializeField]
        private GameObject template = null;
        [SerializeField]
        [Inspect]
        private bool selfDestroy = true;
        [Inspect]
        [SerializeField]
        private bool parentToActor = true;

        public override bool Play()
        {
            if(this.actor.Instance != null
                && this.template != null)
            {
                GameObject go = (GameObject)Instantiate(this.template, this.actor.Instance.transform.position,
                    this.actor.Instance.transform.rotation);
                if(this.parentToActor)
                {
                   // Parenting after placement keeps the world pose just set, and the copy then
                   // follows the actor.
                   go.transform.parent = this.actor.Instance.transform;
                }

                if(this.selfDestroy)
                {
                    go.AddComponent<SelfDestructFX>();
                }
            }

            return true;
        }
    }
}
