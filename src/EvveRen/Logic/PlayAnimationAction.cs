/*
 * Action that plays clip on the actor's instance through a legacy Animation component. Enable
 * looks up that component, adding one if absent. The first Play registers the clip under its own
 * name and starts it, and later calls finish once the clip stops, or at once when
 * ResolveOnAnimationEnd is off. Enable must run with a live instance before Play, since anim is
 * only assigned there.
 */
using UnityEngine;

namespace EvveRen.Logic
{
    /// <summary>
    /// A simple action that play an animation on this actor.
    /// </summary>
    [AddComponentMenu("")]
    [AdvancedInspector]
    [Descriptor(Name = "Play Animation")]
    public class PlayAnimationAction : LogicAction
    {
        private const string PLAY_ANIM_CLIP = "PlayAnimClip";
        [SerializeField]
        private AnimationClip clip = null;
        /// <summary>
        /// Set after the clip is started, so it is added and played only once per Enable.
        /// </summary>
        private bool playing = false;
        private Animation anim;
        [SerializeField]
        private bool resolveOnAnimationEnd = true;

        [Inspect]
        public AnimationClip Clip
        {
            set
            {
                this.clip = value;
            }
            get
            {
                return this.clip;
            }
        }
        [Inspect]
        public bool ResolveOnAnimationEnd
        {
            set 
            {
                resolveOnAnimationEnd = value;
            }
            get 
            {
                return resolveOnAnimationEnd;
            }
        }

        public override void Enable()
        {
            this.playing = false;

            // Fetch animation component
            GameObject go = this.actor.Instance;
            if(go == null)
            {
                return;
            }

            this.anim = go.GetComponent<Animation>();
            if(anim == null)
            {
                // Create one at the actor
                anim = go.AddComponent<Animation>();
            }
        }

        public override bool Play()
        {
            // Check
            if(this.clip == null
                || this.actor.Instance == null)
            {
                // With no clip or no instance there is nothing to play, so the action counts as
                // done.
                return true;
            }

            // Play this animation
            if(!this.playing)
            {
                anim.AddClip(this.clip, clip.name);
                anim.Play(clip.name);
                this.playing = true;
            }

            // Check for animation end
            if(!this.ResolveOnAnimationEnd
                || !this.anim.IsPlaying(clip.name))
            {
                // The action is finished when waiting is turned off or the clip is no longer
                // playing; otherwise false keeps the block running.
                return true;
            }

            return false;
        }
    }
}
