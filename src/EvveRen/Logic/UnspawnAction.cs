/*
 * Action that destroys the spawned instance of a Spawner actor and clears the reference, so
 * SpawnAction can spawn again. Other actor types, or a Spawner without an instance or template,
 * finish with no change.
 */
using System;
using UnityEngine;

namespace EvveRen.Logic
{
    /// <summary>
    /// Destroy a spawner actor.
    /// </summary>
    [Descriptor(Name = "Unspawn Actor")]
    [AdvancedInspector]
    [AddComponentMenu("")]
    public class UnspawnAction : LogicAction
    {
        public override bool Play()
        {
            if(this.actor.Type != LogicActor.LogicActorType.Spawner)
            {
                return true;
            }

            // Spawn the current spawner actor
            if(this.actor.Instance != null
                && this.actor.Template != null)
            {
                GameObject.Destroy(this.actor.Instance);
                this.actor.Instance = null;
            }

            // Finish
            return true;
        }
    }
}
