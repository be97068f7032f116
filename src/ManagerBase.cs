/*
 * The base Deserialize does nothing, so the call has no effect on subclasses that do not override
 * it.
 */
using UnityEngine;

// Manager base allows external people to call some 
//  kind of Deserialize on something it might not
//  know the type of
public abstract class ManagerBase : MonoBehaviour
{
    public virtual void Deserialize()
    {

    }
}
