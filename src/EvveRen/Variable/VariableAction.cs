/*
 * Set plus four arithmetic operations, each in a plain and a To form, numbered from 0 in order, so
 * reordering the members changes the meaning of stored numbers.
 */
using System;

namespace EvveRen.Variable
{
    [Serializable]
    public enum VariableAction
    {
        Set,
        Addition,
        AdditionTo,
        Substraction,
        SubstractionTo,
        Multiplication,
        MultiplicationTo,
        Division,
        DivisionTo
    }
}
