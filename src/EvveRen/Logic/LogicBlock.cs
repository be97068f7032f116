using UnityEngine;

namespace EvveRen.Logic
{
    /// <summary>
    /// A basic block of the Logic flow.
    /// Block who derive from it can be a simple action like an animation or a conditin who
    /// check the game state.
    /// </summary>
    [Expandable]
    public abstract class LogicBlock : ComponentMonoBehaviour, ILogicOwner
    {
        protected LogicActor actor = null;

        /// <summary>
        /// Actor references to self.
        /// </summary>
        public LogicActor Actor
        {
            set { this.actor = value; }
            get { return this.actor; }
        }

        /// <summary>
        /// All actors towards the top.
        /// </summary>
        public LogicActor[] Actors
        {
            get
            {
                if(this.Owner == null)
                {
                    return new LogicActor[0];
                }

                ILogicOwner parent = this.Owner as ILogicOwner;
                if(parent == null)
                {
                    return new LogicActor[0];
                }

                return parent.Actors;
            }
        }

        /// <summary>
        /// Called when the logic is setup.
        /// </summary>
        public virtual void Init()
        {
        }

        /// <summary>
        /// Called when the logic is started.
        /// </summary>
        public virtual void Enable()
        {
        }

        /// <summary>
        /// Called to display information.
        /// </summary>
        public virtual void Draw()
        {
        }

        /// <summary>
        /// Called when the logic is ended.
        /// </summary>
        public virtual void Disable()
        {
        }

        /// <summary>
        /// Called when this component is copied.
        /// </summary>
        public virtual void Copy()
        {
        }

        /// <summary>
        /// Called when the flow execute this block.
        /// Return false if the block has not finished this loop,
        /// and true to mark the block as complete.
        /// </summary>
        public abstract bool Play();

        public override string ToString()
        {
            // Get descriptor
            object[] attributes = this.GetType().GetCustomAttributes(typeof(DescriptorAttribute), true);
            if(attributes.Length == 0)
            {
                return base.ToString();
            }

            // Display custom name
            DescriptorAttribute name = attributes[0] as DescriptorAttribute;
            return name.Name;
        }
    }
}
