/*
 * Implementers expose the array of LogicActor objects they control through one read-only property.
 */
using EvveRen;

namespace EvveRen.Logic
{
    public interface ILogicOwner
    {
        LogicActor[] Actors { get; }
    }
}
