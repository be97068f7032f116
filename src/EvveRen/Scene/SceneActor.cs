/*
 * Represents one actor row of a scene timeline. It owns that actor's tracks, reports how many rows
 * it takes depending on whether it is expanded, and resolves which GameObject it stands for at
 * runtime according to its LogicActorType. For the spawner type, Enable creates the object that
 * Instance later returns, so Enable must run before Instance is read.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using EvveRen;
using EvveRen.Logic;

namespace EvveRen.Scene
{
    [Expandable]
    [AdvancedInspector]
    public class SceneActor : LogicActor
    {
        public const float HEIGHT = 18;
        public const float LENGTH = 128;

        [SerializeField]
        Scene parent;

        [SerializeField]
        List<SceneTrack> tracks = new List<SceneTrack>();

        [Inspect]
        public override string Name { get { return name; } set { name = value; Scene.Repaint(); } }

        public List<SceneTrack> Tracks { get { return tracks; } }

        /// <summary>
        /// An open actor counts its tracks plus one extra row, so 3 tracks give 4; a closed actor
        /// takes a single row.
        /// </summary>
        public int TrackCount
        {
            get
            {
                if(Open)
                {
                    return tracks.Count + 1;
                }
                return 1;
            }
        }

        public Scene Scene { get { return parent; } set { parent = value; } }

        private bool open = true;
        public bool Open { get { return open; } set { open = value; } }


        /// <summary>
        /// Any type or spawner setup not matched below yields null, including a spawner without a
        /// template or without SpawnOnStart.
        /// </summary>
        public override GameObject Instance
        {
            get
            {
                if(Type == LogicActorType.Self)
                {
                    return Scene.gameObject;
                }
                if (Type == LogicActorType.Object)
                {
                    return logicObject;
                }
                if (Type == LogicActorType.Spawner && Template != null && SpawnOnStart)
                {
                    return instance;
                }
                if(Type == LogicActorType.Player)
                {
                    if(Player.Instance)
                    {
                        return Player.Instance.gameObject;
                    }
                    return null;
                }
                return null;
            }
            set
            {
                base.Instance = value;
            }
        }

        public override void Enable()
        {
            if(Type == LogicActorType.Spawner && Template != null && SpawnOnStart)
            {
                // The spawned copy is placed at the scene object's position and rotation.
                instance = GameObject.Instantiate(Template, Scene.gameObject.transform.position, Scene.gameObject.transform.rotation) as GameObject;
            }
        }

        /// <summary>
        /// An explicit name wins, then the bound object's name.
        /// </summary>
        public override string ToString()
        {
            if(name != string.Empty)
            {
                return name;
            }
            if(logicObject == null)
            {
                return "No Actor";
            }
            return logicObject.name;
        }
    }
}
