using UnityEngine;

namespace EvveRen.Logic
{
    /// <summary>
    /// A special action that takes multiple iterations to execute.
    /// </summary>
    public abstract class LogicTimedAction : LogicAction
    {
        [SerializeField]
        protected float actionLength = 1f;

        [Inspect]
        public float ActionLength
        {
            set 
            {
                this.actionLength = Mathf.Clamp(value, 0f, float.MaxValue);
            }

            get 
            {
                return this.actionLength;
            }
        }
    }
}
