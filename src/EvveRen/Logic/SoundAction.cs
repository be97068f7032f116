/*
 * Action that plays audioItem through AudioManager once and can wait for it to end. The first call
 * starts the sound at the target's local offset, optionally parented to it, or at offset in world
 * space when no target resolves. The returned AudioObject is cached in source. While that object
 * is playing, the action stays unfinished unless resolveOnPlay is set.
 */
using System;
using UnityEngine;

namespace EvveRen.Logic
{
    /// <summary>
    /// Play a sound.
    /// </summary>
    [AddComponentMenu("")]
    [Descriptor(Name = "Sound Action")]
    [AdvancedInspector]
    public class SoundAction : LogicAction
    {
        [Inspect]
        public AudioItem audioItem = null;
        [Inspect]
        public LogicReference target = null;
        [Inspect]
        public bool parentToTarget = false;
        [Inspect]
        public bool resolveOnPlay = false;
        /// <summary>
        /// Cached handle from AudioManager; once it is set, later calls only check whether it is
        /// still playing.
        /// </summary>
        private AudioObject source = null;
        [Inspect]
        public Vector3 offset = Vector3.zero;

        public override bool Play()
        {
            // Check
            if(this.audioItem == null)
            {
                return true;
            }

            // Already running ?
            if(this.source == null)
            {
                // Play the sound
                GameObject target = (GameObject)this.target;
                if(target != null)
                {
                    // Play at target point
                    if(this.parentToTarget)
                    {
                        // The offset is taken in the target's local space, and the target
                        // transform is passed as well when parenting is requested.
                        this.source = AudioManager.Play(this.audioItem, target.transform.TransformPoint(this.offset), target.transform);
                    }
                    else
                    {
                        this.source = AudioManager.Play(this.audioItem, target.transform.TransformPoint(this.offset));
                    }
                }
                else
                {
                    this.source = AudioManager.Play(this.audioItem, this.offset);
                }

                // Can we play it ?
                if(this.source == null)
                {
                    Debug.LogWarning("Unable to play Selected clip " + this.audioItem.name + ", skipping to next action...");
                    // A failed start logs a warning and finishes rather than blocking the flow.
                    return true;
                }
            }

            // Sould the action be considered as finished ?
            if(this.source != null
                && this.source.IsPlaying
                && !this.resolveOnPlay)
            {
                return false;
            }

            // Finish
            return true;
        }
    }
}
