using UnityEngine;

namespace EvveRen.Logic
{
    /// <summary>
    /// Base condition for a logic block.
    /// </summary>
    public abstract class LogicCondition : LogicBlock
    {
    }
}
