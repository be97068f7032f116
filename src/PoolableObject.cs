/*
 * Marks an object made by ObjectPoolController: how many times it has been handed out, and whether
 * it is back in the pool, waiting inactive to be reused.
 */
using UnityEngine;

public class PoolableObject : MonoBehaviour
{
    public int usageCount;
    public bool isAvailableForPooling;
}
