/*
 * Marks a point on the scene timeline that separates the clips ending there (before) from the
 * clips starting there (after), and tracks its own progress through Disabled, Started, Playing and
 * Resolved. The scene drives it through Enable, Startup and Run. Blocked tells whether the clips
 * ending here and the previous checkpoint by index allow it to proceed. Name and Persistant are
 * linked, so a named checkpoint stays persistent and a non-persistent one loses its name, while
 * the scene's origin is pinned as a persistent checkpoint called Start.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using EvveRen;
using EvveRen.Utils;
using EvveRen.Logic;

namespace EvveRen.Scene
{
    [AdvancedInspector]
    public class SceneCheckpoint : ComponentMonoBehaviour
    {
        public enum CheckpointState
        {
            Disabled,
            Started,
            Playing,
            Resolved,
        }

        public const float SIZE = 10;
        public const float TRESHOLD = 14;

        [SerializeField]
        string name = String.Empty;

        [SerializeField]
        bool persistant = false;

        [SerializeField]
        float position;

        /// <summary>
        /// Order of the checkpoint within the scene, used by Blocked to look up its predecessor;
        /// starts at -1 and is not saved.
        /// </summary>
        [NonSerialized]
        public int index = -1;

        [SerializeField]
        List<SceneClip> before = new List<SceneClip>();
        [SerializeField]
        List<SceneClip> after = new List<SceneClip>();

        [SerializeField]
        Scene scene;

        CheckpointState state = CheckpointState.Disabled;

        bool dragged = false;

        [Descriptor(Description = "A persistant checkpoint is use for jump and will remain even if no clip is connected to it.")]
        [Inspect]
        public bool Persistant
        {
            get { return persistant; }
            // Turning persistence off clears the name and asks the scene to clean up checkpoints
            // through CleanEmptyCheckpoint.
            set
            {
                if(Scene.Origin == this)
                {
                    persistant = true;
                    return;
                }
                persistant = value;
                if (!persistant)
                {
                    Name = String.Empty;
                    Scene.CleanEmptyCheckpoint();
                }
            }
        }

        [Inspect]
        public string Name
        {
            get { return name; }
            // Setting a non-empty name forces persistence, while an empty name leaves it as is, so
            // this setter and Persistant never call each other in a loop.
            set
            {
                if (Scene.Origin == this)
                {
                    name = "Start";
                    return;
                }
                name = value;
                if (name != String.Empty)
                {
                    Persistant = true;
                }
            }
        }

        public float Position
        {
            get { return position; }
            set
            {
                position = value;
            }
        }

        public List<SceneClip> Before
        {
            get { return before; }
        }

        public List<SceneClip> After
        {
            get { return after; }
        }

        public Scene Scene
        {
            get { return scene; }
            set { scene = value; }
        }

        [Inspect]
        public CheckpointState State
        {
            get { return state; }
        }

        /// <summary>
        /// Blocked while any clip ending here is neither Resolved nor Disable, and always for index
        /// 0. Otherwise it stays blocked unless the previous checkpoint exists and is Playing or
        /// Resolved.
        /// </summary>
        public bool Blocked
        {
            get
            {
                foreach (SceneClip clip in before)
                {
                    if (clip.State != SceneClip.ClipState.Resolved && clip.State != SceneClip.ClipState.Disable)
                    {
                        return true;
                    }
                }

                if (index == 0)
                {
                    return true;
                }
                SceneCheckpoint previous = Scene.GetCheckpoint(index - 1);
                if (previous == null)
                {
                    return true;
                }
                if (previous != null && previous.State != CheckpointState.Resolved && previous.State != CheckpointState.Playing)
                {
                    return true;
                }
                return false;
            }
        }

        public bool Dragged { get { return dragged; } set { dragged = value; } }

        public void Disable()
        {
            foreach (SceneClip clip in after)
            {
                clip.Stop();
            }
            state = CheckpointState.Disabled;
        }

        /// <summary>
        /// Resets the starting clips through Init, which puts each one in the Disable state.
        /// </summary>
        public void Enable()
        {
            foreach (SceneClip clip in after)
            {
                clip.Init();
            }
            state = CheckpointState.Disabled;
        }

        /// <summary>
        /// Clips already in Started are left alone so their delay timer is not restarted.
        /// </summary>
        public void Startup()
        {
            foreach (SceneClip clip in after)
            {
                if (!clip.Started)
                {
                    clip.Enable();
                }
            }
            state = CheckpointState.Started;
        }

        public void Stop()
        {
            foreach (SceneClip clip in before)
            {
                clip.Stop();
            }

            state = CheckpointState.Disabled;
        }

        /// <summary>
        /// Each unfinished starting clip advances one step. The checkpoint resolves once every clip
        /// reports Resolved, counting clips that resolved during this call, and it resolves at once
        /// when it has no starting clips.
        /// </summary>
        public void Run()
        {
            state = CheckpointState.Playing;

            bool resolved = true;
            foreach (SceneClip clip in after)
            {
                if (!clip.Resolved)
                {
                    clip.Run();
                }
                if (!clip.Resolved)
                {
                    resolved = false;
                }
            }
            if (resolved)
            {
                state = CheckpointState.Resolved;
            }
        }

        /// <summary>
        /// Only clips that are still unresolved get a Draw call, matching Run.
        /// </summary>
        public void Draw()
        {
            foreach (SceneClip clip in after)
            {
                if (!clip.Resolved)
                {
                    clip.Draw();
                }
            }
        }

        public override string ToString()
        {
            if (!Persistant)
            {
                return "Unnamed Checkpoint";
            }
            return Name;
        }
    }

}
