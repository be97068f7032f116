using System;
using UnityEngine;

namespace EvveRen.Logic
{
    /// <summary>
    /// Set a reference to a object in the scene.
    /// At runtime, can be an object in the scene or a logic actor.
    /// </summary>
    [Serializable]
    [AdvancedInspector]
    public class LogicReference
    {
        public ReferenceType type;
        public GameObject gameObject;
        public LogicActor actor;

        public static implicit operator GameObject(LogicReference reference)
        {
            // Resolve references at runtime
            if(reference.type == ReferenceType.Actor)
            {
                if(reference.actor == null)
                {
                    return null;
                }
                return reference.actor.Instance;
            }
            else if(reference.type == ReferenceType.GameObject)
            {
                return reference.gameObject;
            }

            // Error
            return null;
        }
    }
}
