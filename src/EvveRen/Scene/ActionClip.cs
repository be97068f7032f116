/*
 * Wraps a LogicAction as a timeline clip. Each lifecycle call first runs the base SceneClip step
 * and then forwards to the action, and the clip counts as played once the action's Play returns
 * true.
 */
using System;
using UnityEngine;

using EvveRen;
using EvveRen.Logic;

namespace EvveRen.Scene
{
    [AdvancedInspector]
    public class ActionClip : SceneClip
    {
        [Inspect]
        [DisplayAsParent]
        public LogicAction action;

        public override void Init()
        {
            base.Init();
            action.Init();
        }

        public override void Enable()
        {
            base.Enable();

            action.Actor = actor;
            action.Enable();
        }
        protected override bool Play()
        {
            return action.Play();
        }

        public override void Draw()
        {
            action.Draw();
        }

        public override void Stop()
        {
            base.Stop();
            action.Disable();
        }

        /// <summary>
        /// Swaps the shared action for the copy returned by Instantiate and makes this clip its
        /// owner, so a duplicated clip no longer drives the original action.
        /// </summary>
        public override void Copy()
        {
            action = (LogicAction)action.Instantiate();
            action.Owner = this;
            action.Copy();
        }

        public override string ToString()
        {
            if (!action)
            {
                return "Action Missing";
            }
            return action.ToString();
        }
    }
}
