/*
 * Runs a scripted timeline: position-ordered checkpoints mark points in time, and clips on actors'
 * tracks span from a start checkpoint to an end checkpoint. Each frame while activated, Update
 * walks the checkpoints in order. It starts those that are sleeping and not blocked, and runs
 * those that are playing or started. Once every checkpoint is sleeping or resolved, the scene
 * disables itself and may start over. The editing methods add actors, tracks, clips and
 * checkpoints as components on this GameObject, keep the checkpoint list sorted by Position, and
 * prune checkpoints no clip uses. Structural changes raise Updated through Repaint.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Linq;

using EvveRen.Logic;

namespace EvveRen.Scene
{
    [AdvancedInspector]
    public class Scene : MonoBehaviour
    {
        [SerializeField]
        private bool activated;

        [SerializeField]
        private bool restart;
        /// <summary>
        /// JumpToCheckpoint sets this flag. It makes Update stop its checkpoint pass and skip the
        /// finish check for that frame, and Update clears it afterwards.
        /// </summary>
        private bool jumped;

        [SerializeField]
        private string name = string.Empty;

        [SerializeField]
        private List<SceneActor> actors = new List<SceneActor>();

        [SerializeField]
        private List<SceneCheckpoint> checkpoints = new List<SceneCheckpoint>();

        public event EventHandler Updated;

        private float scale = 1f;

        #region Inspect

        [Inspect]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [Inspect]
        public bool Activated
        {
            get { return activated; }
            set
            {
                // The setter acts only on a real change. Outside play mode it just stores the
                // flag, so checkpoint setup runs only at runtime.
                if (activated != value)
                {
                    activated = value;
                    if (Application.isPlaying)
                    {
                        if (activated)
                            Enable();
                        else
                            Disable();
                    }
                }
            }
        }

        [Inspect]
        public bool Restart
        {
            get { return restart; }
            set { restart = value; }
        }

        /// <summary>
        /// Returns a copy, so changing the array does not add or remove actors.
        /// </summary>
        public SceneActor[] Actors
        {
            get { return actors.ToArray(); }
        }

        /// <summary>
        /// Sums each actor's own TrackCount on every read.
        /// </summary>
        public int TrackCount
        {
            get
            {
                int count = 0;
                foreach (SceneActor actor in Actors)
                    count += actor.TrackCount;
                return count;
            }
        }

        public SceneCheckpoint[] Checkpoints
        {
            get { return checkpoints.ToArray(); }
        }

        /// <summary>
        /// The list is kept sorted by Position, so this is the earliest checkpoint. It returns null
        /// when there are none.
        /// </summary>
        public SceneCheckpoint Origin
        {
            get
            {
                if (checkpoints.Count == 0)
                    return null;
                return checkpoints[0];
            }
        }

        public float Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        #endregion

        public void Repaint()
        {
            if (Updated != null)
                Updated(this, null);
        }

        void OnDrawGizmos()
        {
            Gizmos.DrawIcon(transform.position, "scene.png");
        }

        /// <summary>
        /// The serialized flag is loaded without going through the Activated setter, so a scene
        /// saved as activated is enabled here.
        /// </summary>
        void Start()
        {
            useGUILayout = false;
            if (activated)
                Enable();
        }

        void Update()
        {
            if (!activated)
                return;

            // Checkpoints are visited in Position order. A checkpoint started by Startup in this
            // pass is also run in the same pass if it then reports Playing or Started.
            for (int i = 0; i < checkpoints.Count; i++)
            {
                SceneCheckpoint checkpoint = checkpoints[i];
                if (checkpoint.State == SceneCheckpoint.CheckpointState.Resolved)
                    continue;

                if (!checkpoint.Blocked && checkpoint.State == SceneCheckpoint.CheckpointState.Disabled)
                    checkpoint.Startup();

                if (checkpoint.State == SceneCheckpoint.CheckpointState.Playing ||
                    checkpoint.State == SceneCheckpoint.CheckpointState.Started)
                    checkpoint.Run();

                // A jump stops and restarts checkpoints, so the rest of this pass is skipped to
                // avoid acting on the states the jump replaced.
                if (jumped)
                    break;
            }

            // The scene counts as finished only when no checkpoint is in another state. For
            // example, states Resolved, Disabled, Playing leave resolve false.
            bool resolve = true;
            for (int i = 0; i < checkpoints.Count; i++)
            {
                SceneCheckpoint checkpoint = checkpoints[i];
                if (checkpoint.State != SceneCheckpoint.CheckpointState.Disabled &&
                    checkpoint.State != SceneCheckpoint.CheckpointState.Resolved)
                {
                    resolve = false;
                }
            }

            // A jump in this frame always keeps the scene alive for at least one more frame.
            if (jumped)
            {
                resolve = false;
                jumped = false;
            }

            if (resolve)
            {
                // Disable resets every checkpoint. With restart set, Enable then starts again from
                // Origin within the same frame.
                Disable();
                if (restart)
                    Enable();
            }
        }

        /// <summary>
        /// Needs at least one checkpoint; with none it only warns. It writes each checkpoint's list
        /// position into its index, so indices match the sorted order at enable time. Only Origin
        /// is started here; later checkpoints are started by Update.
        /// </summary>
        private void Enable()
        {
            if (checkpoints.Count == 0)
            {
                Debug.LogWarning("Scene contains no checkpoint.");
                return;
            }
        
            activated = true;

            int actorCount = actors.Count;
            for (int i = 0; i < actorCount; i++)
                actors[i].Enable();

            int checkpointCount = checkpoints.Count;
            for (int i = 0; i < checkpointCount; i++)
            {
                checkpoints[i].Enable();
                checkpoints[i].index = i;
            }

            Origin.Startup();

            Repaint();
        }

        private void Disable()
        {
            activated = false;

            int checkpointCount = checkpoints.Count;
            for (int i = 0; i < checkpointCount; i++)
            {
                SceneCheckpoint checkpoint = checkpoints[i];
                checkpoint.Disable();
            }

            Repaint();
        }

        /// <summary>
        /// Checkpoints from another scene are ignored. Every checkpoint is stopped first, so only
        /// the target is left started.
        /// </summary>
        public void JumpToCheckpoint(SceneCheckpoint checkpoint)
        {
            if (!checkpoints.Contains(checkpoint))
                return;

            int checkpointCount = checkpoints.Count;
            for (int i = 0; i < checkpointCount; i++)
            {
                SceneCheckpoint c = checkpoints[i];
                c.Stop();
            }

            jumped = true;
            checkpoint.Startup();
        }

        #region Manage Checkpoints

        /// <summary>
        /// Returns the first checkpoint, in Position order, within 14 either side, bounds included.
        /// With checkpoints at 0 and 100, position 110 gives the one at 100, while position 120
        /// gives null.
        /// </summary>
        public SceneCheckpoint FindCheckpoint(float position)
        {
            int checkpointCount = checkpoints.Count;
            for (int i = 0; i < checkpointCount; i++)
            {
                SceneCheckpoint checkpoint = checkpoints[i];
                if (checkpoint.Position <= position + 14 &&
                    checkpoint.Position >= position - 14)
                    return checkpoint;
            }

            return null;
        }

        /// <summary>
        /// A request near an existing checkpoint returns that checkpoint, so two checkpoints never
        /// lie within 14 of each other through this path. A new one is added and the list
        /// re-sorted.
        /// </summary>
        public SceneCheckpoint CreateCheckpoint(float position)
        {
            SceneCheckpoint existing = FindCheckpoint(position);
            if (existing != null)
                return existing;

            SceneCheckpoint checkpoint = gameObject.AddComponent<SceneCheckpoint>();
            checkpoint.Position = position;
            checkpoint.Scene = this;
            checkpoint.Owner = this;

            checkpoints.Add(checkpoint);
            OrderCheckpoint();

            return checkpoint;
        }

        /// <summary>
        /// Out-of-range indices give null rather than throwing.
        /// </summary>
        public SceneCheckpoint GetCheckpoint(int index)
        {
            if (index < 0 || index >= checkpoints.Count)
                return null;
            return checkpoints[index];
        }

        /// <summary>
        /// Returns null for the first checkpoint.
        /// </summary>
        public SceneCheckpoint PreviousCheckpoint(SceneCheckpoint checkpoint)
        {
            var index = checkpoints.IndexOf(checkpoint);
            if (index == 0)
                return null;
            return checkpoints[index - 1];
        }

        /// <summary>
        /// Returns null for the last checkpoint.
        /// </summary>
        public SceneCheckpoint NextCheckpoint(SceneCheckpoint checkpoint)
        {
            var index = checkpoints.IndexOf(checkpoint);
            if (index == checkpoints.Count - 1)
                return null;
            return checkpoints[index + 1];
        }

        /// <summary>
        /// Walks backward from the clip's start checkpoint. At each step it scans Before, the clips
        /// that end there, and returns the first on the same track, which is the nearest earlier
        /// clip. It returns null if there is none.
        /// </summary>
        public SceneClip PreviousClip(SceneClip clip)
        {
            for (var current = clip.startCheckpoint; current != null; current = PreviousCheckpoint(current))
            {
                var count = current.Before.Count;
                for (var i = 0; i < count; i++)
                {
                    var other = current.Before[i];
                    if (other.track == clip.track)
                        return other;
                }
            }
            return null;
        }

        /// <summary>
        /// Mirrors PreviousClip: walks forward from the end checkpoint and scans After, the clips
        /// that start there.
        /// </summary>
        public SceneClip NextClip(SceneClip clip)
        {
            for (var current = clip.endCheckpoint; current != null; current = NextCheckpoint(current))
            {
                var count = current.After.Count;
                for (var i = 0; i < count; i++)
                {
                    var other = current.After[i];
                    if (other.track == clip.track)
                        return other;
                }
            }
            return null;
        }

        public void CleanEmptyCheckpoint()
        {
            // Iterates backward so that removing a checkpoint does not shift the ones still to
            // visit. Origin is re-read on each pass.
            for (var i = checkpoints.Count - 1; i >= 0; i--)
            {
                var checkpoint = checkpoints[i];

                // Origin and Persistant checkpoints are never removed, even with no clips.
                if (checkpoint == Origin || checkpoint.Persistant)
                    continue;

                int beforeCount = checkpoint.Before.Count;
                for (var j = beforeCount - 1; j >= 0; j--)
                {
                    // The ! test catches destroyed Unity objects that are not literally null.
                    // Entries whose clip no longer ends here are dropped as well.
                    if (checkpoint.Before[j] == null || !checkpoint.Before[j] ||
                        checkpoint.Before[j].endCheckpoint != checkpoint)
                        checkpoint.Before.RemoveAt(j);
                }

                int afterCount = checkpoint.After.Count;
                for (var j =  afterCount - 1; j >= 0; j--)
                {
                    // Keeps only clips that still start at this checkpoint.
                    if (checkpoint.After[j] == null || !checkpoint.After[j] ||
                        checkpoint.After[j].startCheckpoint != checkpoint)
                        checkpoint.After.RemoveAt(j);
                }

                if (checkpoint.Before.Count == 0 && checkpoint.After.Count == 0)
                {
                    checkpoints.Remove(checkpoint);
                    // DestroyImmediate removes the component at once, which also works in the
                    // editor.
                    DestroyImmediate(checkpoint);
                }
            }

            OrderCheckpoint();
        }

        public void OrderCheckpoint()
        {
            // List.Sort is not stable, so checkpoints with equal Position may swap places.
            checkpoints.Sort(CompareCheckpoint);
        }

        private int CompareCheckpoint(SceneCheckpoint x, SceneCheckpoint y)
        {
            if (x.Position > y.Position)
                return 1;
            if (x.Position < y.Position)
                return -1;
            return 0;
        }

        #endregion

        #region Manage Actors and Tracks

        /// <summary>
        /// Every new actor gets one track at once.
        /// </summary>
        public SceneActor CreateActor()
        {
            SceneActor actor = gameObject.AddComponent<SceneActor>();
            actor.Scene = this;
            actor.Owner = this;

            CreateTrack(actor);

            actors.Add(actor);
            Repaint();
            return actor;
        }

        public void DeleteActor(SceneActor actor)
        {
            if (actor.Scene != this)
                return;

            // Tracks are deleted from the end so indices stay valid. Each track's clips are deleted
            // first, then the track itself is removed.
            for (int i = actor.Tracks.Count - 1; i >= 0; i--)
            {
                SceneTrack track = actor.Tracks[i];
                for (int j = track.clips.Count - 1; j >= 0; j--)
                    DeleteClip(track.clips[j]);
                actor.Tracks.Remove(track);
                DestroyImmediate(track);
            }

            actors.Remove(actor);
            DestroyImmediate(actor);
            Repaint();
        }

        /// <summary>
        /// The track component lives on the scene's GameObject. Its Owner is the actor, and its
        /// parent is this scene.
        /// </summary>
        public SceneTrack CreateTrack(SceneActor actor)
        {
            SceneTrack track = gameObject.AddComponent<SceneTrack>();
            track.actor = actor;
            track.parent = this;
            track.Owner = actor;

            actor.Tracks.Add(track);
            actor.Open = true;

            Repaint();
            return track;
        }

        public void DeleteTrack(SceneTrack track)
        {
            // The track is refused while its actor has two tracks or fewer. For example, an actor
            // with three tracks can only drop to two.
            if (track.actor.TrackCount <= 2)
                return;

            if (track.parent != this)
                return;

            // Clips are deleted from the end, and each deletion also prunes the checkpoints that
            // clip leaves empty.
            for (int i = track.clips.Count - 1; i >= 0; i--)
                DeleteClip(track.clips[i]);

            track.actor.Tracks.Remove(track);
            DestroyImmediate(track);
            Repaint();
        }

        #endregion

        public T CreateClip<T>(SceneTrack track, float position) where T : SceneClip
        {
            // The cast goes through object because the call returns SceneClip. A refused creation
            // yields null.
            return (T)(object)CreateClip(typeof(T), track, position);
        }

        public SceneClip CreateClip(Type type, SceneTrack track, float position)
        {
            return CreateClip(type, track, position, false);
        }

        public SceneClip CreateClip(Type type, SceneTrack track, float position, bool ignorePosition)
        {
            // Negative positions are clamped to 0. Unless ignorePosition is set, a span of length
            // 75 from the position must be free on the track.
            if (position < 0)
                position = 0;
            if (!ignorePosition && !ValidClipPosition(track, null, position, 75f))
                return null;

            SceneClip clip = null;
            // Only LogicAction and LogicCondition types are accepted. Each gets its logic
            // component plus a wrapper clip, linked both ways. Any other type returns null without
            // adding anything.
            if (typeof(LogicAction).IsAssignableFrom(type))
            {
                LogicAction action = (LogicAction)gameObject.AddComponent(type);

                ActionClip actionClip = gameObject.AddComponent<ActionClip>();
                actionClip.action = action;
                action.Owner = actionClip;

                clip = actionClip;
            }
            else if (typeof(LogicCondition).IsAssignableFrom(type))
            {
                LogicCondition condition = (LogicCondition)gameObject.AddComponent(type);

                ConditionClip conditionClip = gameObject.AddComponent<ConditionClip>();
                conditionClip.condition = condition;
                condition.Owner = conditionClip;

                clip = conditionClip;
            }

            if (clip == null)
                return null;

            clip.scene = this;
            clip.Owner = track;
            clip.actor = track.actor;
            clip.track = track;
            // Move is called only after scene, track and actor are assigned. The checkpoints are
            // re-sorted afterwards.
            clip.Move(position);

            track.clips.Add(clip);

            OrderCheckpoint();
            Repaint();
            return clip;
        }

        /// <summary>
        /// Only clips of this scene whose actor is still listed are deleted. The clip is unlinked
        /// from its track and both checkpoints before Erase, then checkpoints left without clips
        /// are pruned.
        /// </summary>
        public void DeleteClip(SceneClip clip)
        {
            if (clip.scene != this)
                return;

            if (!Actors.Contains(clip.actor))
                return;

            clip.track.clips.Remove(clip);
            clip.startCheckpoint.After.Remove(clip);
            clip.endCheckpoint.Before.Remove(clip);
            clip.Erase();

            CleanEmptyCheckpoint();

            Repaint();
        }

        /// <summary>
        /// On an empty scene this leaves a name, one Persistant Start checkpoint at 0 that cleanup
        /// keeps, and one actor with one track.
        /// </summary>
        public void CheckIntegrity()
        {
            if (name == string.Empty)
                name = "Unnamed Scene";

            if (checkpoints.Count == 0)
            {
                CreateCheckpoint(0);
                checkpoints[0].Name = "Start";
                checkpoints[0].Persistant = true;
            }

            if (actors.Count == 0)
            {
                CreateActor();
            }

            OrderCheckpoint();
        }

        /// <summary>
        /// Origin can never move. The last checkpoint must sit at least 14 after its predecessor,
        /// bound included. Middle checkpoints must sit strictly more than 14 from both neighbours:
        /// with neighbours at 0 and 100, only 14 &lt; position &lt; 86 passes.
        /// </summary>
        public bool ValidCheckpointPosition(SceneCheckpoint checkpoint, float position)
        {
            if (!checkpoints.Contains(checkpoint))
                return false;

            int index = checkpoints.IndexOf(checkpoint);
            if (index == 0)
                return false;

            if (index == checkpoints.Count - 1)
                return (position >= checkpoints[index - 1].Position + 14f);

            SceneCheckpoint before = checkpoints[index - 1];
            SceneCheckpoint after = checkpoints[index + 1];

            if (before.Position + 14f >= position ||
                after.Position - 14f <= position)
                return false;

            return true;
        }

        /// <summary>
        /// Rejects a negative start and any span that overlaps another clip on the track, ignoring
        /// moving. Touching edges pass: next to a clip spanning 100–200, position 200 with length
        /// 75 trips no test, while position 150 fails the first.
        /// </summary>
        public bool ValidClipPosition(SceneTrack track, SceneClip moving, float position, float lenght)
        {
            float end = position + lenght;
            if (position < 0)
                return false;

            int clipCount = track.clips.Count;
            for (int i = 0; i < clipCount; i++)
            {
                SceneClip clip = track.clips[i];
                if (clip == moving)
                    continue;

                if (position == clip.startCheckpoint.Position && end == clip.endCheckpoint.Position)
                    return false;
                if (position > clip.startCheckpoint.Position && position < clip.endCheckpoint.Position)
                    return false;
                if (clip.startCheckpoint.Position > position && clip.startCheckpoint.Position < end)
                    return false;
                if (clip.endCheckpoint.Position > position && clip.endCheckpoint.Position < end)
                    return false;
                if (end > clip.startCheckpoint.Position && end < clip.endCheckpoint.Position)
                    return false;
            }

            return true;
        }
    }
}
