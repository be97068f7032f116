/*
 * Holds a component of a pooled object and hands it back only while that object is still on the
 * same use it had when Set was called. Set records the object's usage count. Get compares that
 * count with the current one and checks the available flag, clearing the reference for good once
 * either shows the object was recycled.
 */
using UnityEngine;

public class PoolableReference<T> where T : Component {

    public PoolableReference() {
        Reset();
    }

    public PoolableReference(T componentOfPoolableObject) {
        Set(componentOfPoolableObject);
    }

    public PoolableReference(PoolableReference<T> poolableReference) {
        objComponent = poolableReference.objComponent;
        pooledObj = poolableReference.pooledObj;
        initialUsageCount = poolableReference.initialUsageCount;
    }

    public void Reset() {
        pooledObj = null;
        objComponent = null;
        initialUsageCount = 0;
    }

    public T Get() {
        if (objComponent == null)
            return null;

        if (pooledObj != null) {
            // A changed count means the object was reused; being available means it went back to
            // the pool.
            if (pooledObj.usageCount != initialUsageCount || pooledObj.isAvailableForPooling) {
                objComponent = null;
                pooledObj = null;
                return null;
            }                
        }

        return objComponent;
    }

    public void Set(T componentOfPoolableObject) {
        Set(componentOfPoolableObject, false);
    }

    public void Set(T componentOfPoolableObject, bool allowNonePoolable) {
        if (!componentOfPoolableObject) {
            Reset();
            return;
        }
        objComponent = componentOfPoolableObject;
        pooledObj = objComponent.GetComponent<PoolableObject>();
        // With no PoolableObject, pooledObj is null and Get returns the component without any
        // recycling check.
        if (pooledObj == null) {
            if (allowNonePoolable)
                initialUsageCount = 0;
            else {
                UDebug.LogError("Object for PoolableReference must be poolable");
                return;
            }
        }
        else
            initialUsageCount = pooledObj.usageCount;
    }

    T objComponent;
    PoolableObject pooledObj;
    int initialUsageCount;
}
