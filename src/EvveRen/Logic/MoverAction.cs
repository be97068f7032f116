/*
 * Action that moves and rotates the actor's instance by Translation and Rotation, spread evenly
 * over Time seconds across several Play calls. Each call before the end adds the per-second share
 * times the frame time. The call that reaches Time adds just the remaining share and finishes.
 * Enable resets the timer, so it must run before each new motion.
 */
using UnityEngine;
using EvveRen.Variable;

namespace EvveRen.Logic
{
    /// <summary>
    /// Apply a transformation to this actor.
    /// </summary>
    [AdvancedInspector]
    [AddComponentMenu("")]
    [Descriptor(Name = "Mover")]
    public class MoverAction : LogicAction
    {
        [SerializeField]
        private Vector3 translation = Vector3.zero;
        [SerializeField]
        private Vector3 rotation = Vector3.zero;
        [SerializeField]
        private float motionTime = 0f;
        /// <summary>
        /// Seconds elapsed since Enable; not serialized.
        /// </summary>
        private float timer = 0f;

        [Inspect]
        public Vector3 Translation
        {
            set
            {
                this.translation = value;
            }
            get
            {
                return this.translation;
            }
        }

        [Inspect]
        public Vector3 Rotation
        {
            set
            {
                this.rotation = value;
            }
            get
            {
                return this.rotation;
            }
        }

        [Inspect]
        public float Time
        {
            set
            {
                this.motionTime = value;
            }
            get
            {
                return this.motionTime;
            }
        }

        public override void Enable()
        {
            this.timer = 0f;
        }

        public override bool Play()
        {
            // Check
            GameObject go = this.actor.Instance;
            if(go == null)
            {
                // With no instance, the action counts as done and nothing is moved.
                return true;
            }

            // Move
            this.timer += UnityEngine.Time.deltaTime;
            if(this.timer >= this.Time)
            {
                // Ratio is the fraction of Time left before this frame. With Time 2 and frames of
                // 0.5, 0.5, 0.5 and 0.7 s, the first three calls add 0.25 of the motion each and
                // the fourth gets (2 − 1.5) / 2 = 0.25, totalling exactly one. Time 0 takes this
                // branch on the first call, since the timer is never negative, and applies the
                // full motion at once, so the division below never sees zero.
                float ratio = this.motionTime == 0f ? 1f : (this.Time - (this.timer - UnityEngine.Time.deltaTime)) / this.motionTime;
                if(this.Translation != Vector3.zero)
                {
                    this.actor.Instance.transform.position += this.Translation * ratio;
                }
                if(this.Rotation != Vector3.zero)
                {
                    this.actor.Instance.transform.eulerAngles += this.Rotation * ratio;
                }

                return true;
            }

            if(this.Translation != Vector3.zero)
            {
                // Per-frame step: Translation / Time is the speed, scaled by this frame's
                // deltaTime.
                this.actor.Instance.transform.position += this.Translation / this.motionTime * UnityEngine.Time.deltaTime;
            }
            if(this.Rotation != Vector3.zero)
            {
                this.actor.Instance.transform.eulerAngles += this.Rotation / this.motionTime * UnityEngine.Time.deltaTime;
            }

            return false;
        }
    }
}
