/*
 * Six relational tests; Equal is 0, so an unset field compares for equality.
 */
using System;

namespace EvveRen.Variable
{
    [Serializable]
    public enum VariableCompare
    {
        Equal,
        NotEqual,
        Bigger,
        BiggerOrEqual,
        Smaller,
        SmallerOrEqual
    }
}
