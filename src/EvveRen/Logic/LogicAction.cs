namespace EvveRen.Logic
{
    /// <summary>
    /// Base class of a logic action.
    /// </summary>
    public abstract class LogicAction : LogicBlock
    {
    }
}
