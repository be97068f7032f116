/*
 * Base class for a block on a scene timeline that lies between a start and an end checkpoint and
 * runs a timed state machine. Enable arms a delay and Run counts it down. Run then polls the
 * subclass's Play until it returns true, holds for Length seconds, fires the configured output in
 * Post and finally resolves. Checkpoints call Init, Enable, Run and Stop on their clips, and a
 * resolved clip is what lets its end checkpoint stop being blocked. Move and Size tie the clip's
 * extent to the positions of its two checkpoints.
 */
using System.Collections.Generic;

using UnityEngine;

using EvveRen;
using EvveRen.Logic;
using EvveRen.Utils;

namespace EvveRen.Scene
{
    [AdvancedInspector]
    public abstract class SceneClip : ComponentMonoBehaviour, ILogicOwner
    {
        public enum ClipState
        {
            Disable,
            Started,
            Playing,
            Played,
            Post,
            Resolved,
        }

        public EvveRen.Logic.LogicActor[] Actors { get { return scene.Actors; } }

        public enum ClipOutput
        {
            Nothing,
            JumpToCheckpoint,
            JumpToRandomCheckpoint,
        }

        public const float DEFAULT_SIZE = 75;
        public const float SCALE_HEIGHT = 6;

        public SceneCheckpoint startCheckpoint;
        public SceneCheckpoint endCheckpoint;

        public SceneTrack track;
        public SceneActor actor;

        public Scene scene;

        public bool Started { get { return state == ClipState.Started; } }
        public bool Resolved { get { return state == ClipState.Resolved; } }

        protected ClipState state;
        [Inspect]
        [ReadOnly]
        public ClipState State
        {
            // Repaints the scene only when the value actually changes; the checks inside Run read
            // the field directly.
            get { return state; }
            set { 
                if (state != value)
                {
                    state = value;
                    scene.Repaint();
                }
            }
        }

        [SerializeField]
        ClipOutput output;
        [Inspect]
        public ClipOutput Output { get { return output; } set { output = value; } }

        [SerializeField]
        SceneCheckpoint jump;
        [Inspect("IsJump")]
        [Restrict("ValidCheckpoint")]
        public SceneCheckpoint Jump { get { return jump; } set { jump = value; } }

        public bool IsJump()
        {
            return output == ClipOutput.JumpToCheckpoint;
        }

        /// <summary>
        /// Only the scene's persistent checkpoints are offered as targets for Jump.
        /// </summary>
        public List<object> ValidCheckpoint()
        {
            List<object> checkpoints = new List<object>();
            foreach(SceneCheckpoint checkpoint in scene.Checkpoints)
            {
                if(checkpoint.Persistant)
                {
                    checkpoints.Add(checkpoint);
                }
            }
            return checkpoints;
        }

        /// <summary>
        /// Span between the two checkpoints: for example, start 100 and end 175 give 75. Without
        /// both checkpoints it falls back to DEFAULT_SIZE.
        /// </summary>
        public float Size
        {
            get
            {
                if(endCheckpoint == null || startCheckpoint == null)
                {
                    return DEFAULT_SIZE;
                }
                return endCheckpoint.Position - startCheckpoint.Position;
            }
        }

        [SerializeField]
        float delay;
        [Inspect]
        public float Delay { get { return delay; } set { delay = value; } }

        [SerializeField]
        float length;
        [Inspect]
        public float Length { get { return length; } set { length = value; } }

        bool temporary;
        public bool Temporary { get { return temporary; } set { temporary = value; } }

        float internalTimer;

        bool dragged = false;
        public bool Dragged { get { return dragged; } set { dragged = value; } }
        bool resizedLeft = false;
        bool resizedRight = false;
        public bool ResizedLeft { get { return resizedLeft; } set { resizedLeft = value; } }
        public bool ResizedRight { get { return resizedRight; } set { resizedRight = value; } }

        float position;
        float scale;
        float scaleMin;
        float scaleMax;

        public float Position { get { return position; } set { position = value; } }
        public float Scale { get { return scale; } set { scale = value; } }
        public float ScaleMin { get { return scaleMin; } set { scaleMin = value; } }
        public float ScaleMax { get { return scaleMax; } set { scaleMax = value; } }

        SceneActor originActor; public SceneActor OriginActor { get { return originActor; } set { originActor = value; } }
        SceneTrack originTrack; public SceneTrack OriginTrack { get { return originTrack; } set { originTrack = value; } }

        public virtual void Init()
        {
            State = ClipState.Disable;

            internalTimer = 0;
        }

        public virtual void Enable()
        {
            State = ClipState.Started;

            internalTimer = delay;
        }

        public virtual void Stop()
        {
            State = ClipState.Disable;

            internalTimer = 0;
        }

        /// <summary>
        /// Trace with delay 1 and length 2: Enable sets the timer to 1, and Started frames subtract
        /// deltaTime until it reaches 0 or less. The same call then switches to Playing, resets the
        /// timer and starts adding time and polling Play.
        /// </summary>
        public virtual void Run()
        {
            if (state == ClipState.Resolved)
            {
                return;
            }

            if (state == ClipState.Started)
            {
                if (internalTimer <= 0)
                {
                    State = ClipState.Playing;
                    internalTimer = 0;
                }
                else
                {
                    internalTimer -= Time.deltaTime;
                }
            }

            if (state == ClipState.Playing || state == ClipState.Played)
            {
                internalTimer += Time.deltaTime;
                if (state == ClipState.Playing)
                {
                    if (Play())
                    {
                        State = ClipState.Played;
                    }
                }
                if (state == ClipState.Played)
                {
                    // Zero length moves to Post right after Play succeeds. A positive length waits
                    // until the timer, counted from the start of Playing, reaches it, and a
                    // negative length leaves the clip in Played.
                    if (length == 0 || (length > 0 && internalTimer >= length))
                    {
                        State = ClipState.Post;
                        Post();
                    }
                }
            }

            // A clip entering Post in the Played branch above already has its timer at or past
            // length, so unless Post jumped and set Disable, the clip reaches Resolved in that
            // same call.
            if(state == ClipState.Post)
            {
                internalTimer += Time.deltaTime;
                if(internalTimer >= length)
                {
                    State = ClipState.Resolved;
                }
            }
        }

        /// <summary>
        /// Jumping hands control to the scene and sets the clip to Disable instead of letting it
        /// resolve; the other output values do nothing here.
        /// </summary>
        protected void Post()
        {
            if (output == ClipOutput.JumpToCheckpoint && jump != null)
            {
                scene.JumpToCheckpoint(jump);
                State = ClipState.Disable;
            }
        }

        protected abstract bool Play();
        public abstract void Draw();

        public virtual void Copy()
        {
        }

        /// <summary>
        /// Rejects the move if the scene reports the spot invalid for the current Size. Otherwise
        /// it detaches the clip from both old checkpoints and attaches it to checkpoints created at
        /// position and at position plus the old span, so a clip from 100 to 175 moved to 300 goes
        /// from 300 to 375.
        /// </summary>
        public bool Move(float position)
        {
            if (scene.ValidClipPosition(track, this, position, Size) == false)
            {
                return false;
            }

            float size = DEFAULT_SIZE;
            if (startCheckpoint != null && endCheckpoint != null)
            {
                size = endCheckpoint.Position - startCheckpoint.Position;
            }
            // A missing or non-positive span falls back to DEFAULT_SIZE, so the end checkpoint is
            // never at or before the start.
            if (size <= 0)
            {
                size = DEFAULT_SIZE;
            }

            if (startCheckpoint != null)
            {
                startCheckpoint.After.Remove(this);
            }
            if (endCheckpoint != null)
            {
                endCheckpoint.Before.Remove(this);
            }

            startCheckpoint = scene.CreateCheckpoint(position);
            startCheckpoint.After.Add(this);

            endCheckpoint = scene.CreateCheckpoint(position + size);
            endCheckpoint.Before.Add(this);

            // Called only after the clip is re-linked, so the scene sees the final clip lists of
            // both the old and the new checkpoints.
            scene.CleanEmptyCheckpoint();

            return true;
        }

        public override string ToString()
        {
            return GetType().Name;
        }
    }
}
