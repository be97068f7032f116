using UnityEngine;

namespace EvveRen.Logic
{
    /// <summary>
    /// Parent several children to a parent.
    /// If the parent is null, will unparent all the children actors.
    /// </summary>
    [Descriptor(Name = "Set Parent")]
    [AdvancedInspector]
    [AddComponentMenu("")]
    public class SetParentAction : LogicAction
    {
        [Inspect]
        public LogicReference[] children = null;
        [Inspect]
        public LogicReference parent = null;

        public override bool Play()
        {
            // Check
            GameObject parent = (GameObject)this.parent;
            foreach(LogicReference child in this.children)
            {
                GameObject c = (GameObject)child;
                if(c != null)
                {
                    if(parent != null)
                    {
                        c.transform.parent = parent.transform;
                    }
                    else
                    {
                        // Unparent
                        c.transform.parent = null;
                    }
                }
            }
            return true;
        }
    }
}
