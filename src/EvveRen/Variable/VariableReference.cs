/*
 * Two reference choices, with Variable as 0, the default for an unset field.
 */
using System;

namespace EvveRen.Variable
{
    [Serializable]
    public enum VariableReference
    {
        Variable,
        Value
    }
}
