/*
 * Ten value kinds, from plain types to Unity structs; Boolean, being 0, is the default.
 */
using System;

namespace EvveRen.Variable
{
    [Serializable]
    public enum VariableType
    {
        Boolean,
        Integer,
        Float,
        String,
        Vector2,
        Vector3,
        Vector4,
        Color,
        Rect,
        Bounds
    }
}
