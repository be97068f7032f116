/*
 * Wraps a LogicCondition as a timeline clip whose Play reports the condition's result, optionally
 * inverted, and which can release its end checkpoint without waiting for that result.
 */
using UnityEngine;

using EvveRen;
using EvveRen.Logic;

namespace EvveRen.Scene
{
    [AdvancedInspector]
    public class ConditionClip : SceneClip
    {
        [Inspect]
        [DisplayAsParent]
        public LogicCondition condition;

        [Inspect]
        public bool inversed = false;
        [Inspect]
        public bool waitForCondition = true;

        /// <summary>
        /// With waitForCondition off, the clip posts its output and resolves on its first Run,
        /// after base.Run has advanced the timer and possibly polled the condition once, so the end
        /// checkpoint no longer counts it as pending.
        /// </summary>
        public override void Run()
        {
            base.Run();
            if (waitForCondition == false && state != ClipState.Resolved)
            {
                Post();
                state = ClipState.Resolved;
            }
        }

        public override void Draw()
        {
            condition.Draw();
        }

        public override void Init()
        {
            base.Init();
            condition.Init();
        }

        public override void Enable()
        {
            base.Enable();

            condition.Actor = actor;
            condition.Enable();
        }

        /// <summary>
        /// With inversed set, a condition returning false completes the clip, and true keeps it in
        /// Playing.
        /// </summary>
        protected override bool Play()
        {
            bool done = condition.Play();
            if(inversed)
            {
                return !done;
            }

            return done;
        }

        public override void Stop()
        {
            base.Stop();
            condition.Disable();
        }

        public override void Copy()
        {
            condition = (LogicCondition)condition.Instantiate();
            condition.Owner = this;
            condition.Copy();
        }

        public override string ToString()
        {
            if (!condition)
            {
                return "Condition Missing";
            }
            return condition.ToString();
        }
    }
}
