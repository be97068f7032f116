/*
 * Pools instances by prefab. Destroy deactivates a pooled object and gives it back; Instantiate
 * reuses one that is back (placed, reactivated and sent Awake again, as on a fresh copy) or makes
 * a new one. Objects the pool did not make are destroyed as usual.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPoolController
{
    static Dictionary<GameObject, List<PoolableObject>> pools = new Dictionary<GameObject, List<PoolableObject>>();

    public static GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        List<PoolableObject> pool = Pool(prefab);
        PoolableObject pooled = pool.Find(p => p.isAvailableForPooling);
        if (pooled == null)
        {
            pooled = Create(prefab, pool, position, rotation);
        }
        else
        {
            pooled.transform.position = position;
            pooled.transform.rotation = rotation;
            pooled.gameObject.SetActive(true);
            foreach (Transform child in pooled.GetComponentsInChildren<Transform>())
            {
                child.gameObject.SendMessage("Awake", null, SendMessageOptions.DontRequireReceiver);
            }
        }
        pooled.isAvailableForPooling = false;
        pooled.usageCount++;
        return pooled.gameObject;
    }

    public static void Destroy(GameObject obj)
    {
        PoolableObject pooled = obj.GetComponent<PoolableObject>();
        if (pooled == null)
        {
            Object.Destroy(obj);
            return;
        }
        pooled.isAvailableForPooling = true;
        obj.SetActive(false);
    }

    public static void Preload(GameObject prefab)
    {
        PoolableObject pooled = Create(prefab, Pool(prefab), Vector3.zero, Quaternion.identity);
        pooled.isAvailableForPooling = true;
        pooled.gameObject.SetActive(false);
    }

    // The prefab's pool, without the objects a scene change destroyed.
    static List<PoolableObject> Pool(GameObject prefab)
    {
        List<PoolableObject> pool;
        if (!pools.TryGetValue(prefab, out pool))
        {
            pool = pools[prefab] = new List<PoolableObject>();
        }
        pool.RemoveAll(p => !p);
        return pool;
    }

    static PoolableObject Create(GameObject prefab, List<PoolableObject> pool, Vector3 position, Quaternion rotation)
    {
        GameObject obj = (GameObject)Object.Instantiate(prefab, position, rotation);
        PoolableObject pooled = obj.GetComponent<PoolableObject>();
        if (pooled == null)
        {
            pooled = obj.AddComponent<PoolableObject>();
        }
        pool.Add(pooled);
        return pooled;
    }
}
