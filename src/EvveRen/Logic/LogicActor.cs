/*
 * Abstract serializable component describing an actor a logic block works on. Type chooses which
 * reference matters: Self, a fixed scene object, a spawned copy of a template, or the player. The
 * Inspect conditions show Template and SpawnOnStart only for Spawner, and LogicObject only for
 * Object. Setters filter what they accept, and Instance is writable only for Spawner and Player,
 * which is how SpawnAction and UnspawnAction record and clear the spawned object. Subclasses
 * supply Enable.
 */
using System;
using UnityEngine;

namespace EvveRen.Logic
{
    /// <summary>
    /// A logic actor is anything implementing a Unity GameObject
    /// or a logic object.
    /// </summary>
    [Serializable]
    public abstract class LogicActor : ComponentMonoBehaviour
    {
        // Type of actors
        public enum LogicActorType
        {
            Self,       // Object that own the current logic
            Object,     // A predefined object
            Spawner,    // A spawner object that can unspawned
            Player      // The current player
        }

        [SerializeField]
        protected GameObject template = null;
        [SerializeField]
        private LogicActorType type = LogicActorType.Self;
        [SerializeField]
        private bool spawnOnStart = false;
        [SerializeField]
        protected GameObject logicObject = null;
        [SerializeField]
        protected string name = string.Empty;
        /// <summary>
        /// Runtime object the actor resolves to. It is not serialized, so it starts null in each
        /// run.
        /// </summary>
        protected GameObject instance = null;

        [Inspect]
        public virtual string Name
        {
            set { this.name = value; }
            get { return this.name; }
        }

        [Inspect("IsSpawner")]
        public GameObject Template
        {
            set 
            {
                // Only null or an object that is not active in the hierarchy is stored; an active
                // scene object is ignored silently and the old template is kept.
                if(value == null
                    || !value.activeInHierarchy)
                {
                    this.template = value;
                }
            }

            get { return this.template; }
        }

        public bool IsSpawner()
        {
            return this.type == LogicActorType.Spawner;
        }

        [Inspect("IsObject")]
        [AllowSceneObject]
        public GameObject LogicObject
        {
            set
            {
                // This is the opposite filter to Template: only null or an object active in the
                // hierarchy is accepted.
                if(value == null
                    || value.activeInHierarchy)
                {
                    this.logicObject = value;
                }

            }

            get { return this.logicObject; }
        }

        public bool IsObject()
        {
            return this.type == LogicActorType.Object;
        }

        public virtual GameObject Instance
        {
            set
            {
                // Check
                if(this.type == LogicActorType.Spawner
                    || this.type == LogicActorType.Player)
                {
                    // For Self and Object actors the assignment is dropped, so their Instance
                    // keeps whatever was stored earlier, which is null by default.
                    this.instance = value;
                }
            }

            get
            {
                // Check
                return this.instance;
            }
        }

        [Inspect]
        public LogicActorType Type
        {
            set { this.type = value; }
            get { return this.type; }
        }

        [Inspect("IsSpawner")]
        public bool SpawnOnStart
        {
            set { this.spawnOnStart = value; }
            get { return this.spawnOnStart; }
        }

        public abstract void Enable();
    }
}
