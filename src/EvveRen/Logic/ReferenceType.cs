/*
 * Two reference kinds; GameObject is 0, so an unset field defaults to it.
 */
using System;

namespace EvveRen.Logic
{
    [Serializable]
    public enum ReferenceType
    {
        GameObject,
        Actor
    }
}
