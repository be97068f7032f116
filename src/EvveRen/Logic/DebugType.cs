/*
 * Five message kinds, numbered 0 to 4 in order, with Log as the zero default.
 */
using UnityEngine;

namespace EvveRen.Logic
{
    public enum DebugType
    {
        Log,
        Warning,
        Error,
        Exception,
        Break
    }
}
