/*
 * Action that asks TimeManager to move the time scale to scale over Time seconds, then waits that
 * long before finishing. Enable loads the timer with Time, and the first Play, seeing the timer
 * still equal to Time, issues the request.
 */
using UnityEngine;

namespace EvveRen.Logic
{
    /// <summary>
    /// Change the timescale in Unity.
    /// </summary>
    [Descriptor(Name = "Time Scale")]
    [AdvancedInspector]
    [AddComponentMenu("")]
    public class TimeScaleAction : LogicAction
    {
        [SerializeField]
        private float scale = 1f;
        [SerializeField]
        private float time = 0f;
        /// <summary>
        /// Remaining wait, counted down in unscaled time so the new scale does not stretch it. With
        /// Time 1 and 0.25 s frames the fourth call finishes; Time 0 finishes on the first.
        /// </summary>
        private float timer = 0f;

        [Inspect]
        public float Scale
        {
            set
            {
                this.scale = value;
            }
            get
            {
                return this.scale;
            }
        }

        [Inspect]
        public float Time
        {
            set
            {
                this.time = value;
            }
            get
            {
                return this.time;
            }
        }

        public override void Enable()
        {
            // Init timer
            this.timer = this.time;
        }

        public override bool Play()
        {
            // Check
            if(this.timer == this.time)
            {
                // Apply change
                TimeManager.SetTarget(this.scale, this.Time);
            }

            // Reduce timer
            this.timer -= UnityEngine.Time.unscaledDeltaTime;
            if(this.timer <= 0f)
            {
                return true;
            }

            return false;
        }
    }
}
