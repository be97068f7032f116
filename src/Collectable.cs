/*
 * Base of the things the player picks up (tokens, stars): using one collects it. Awake runs again
 * when the pool reuses one, so it starts uncollected. Spawn throws pooled copies of a prefab out
 * of a point; SpawnAsync also has them collected by the collector after delay seconds.
 */
using System.Collections;
using UnityEngine;

public class Collectable : GPI
{
    protected bool collected;
    protected bool activated;
    protected Transform target;

    protected virtual void Awake()
    {
        collected = false;
        activated = false;
    }

    protected virtual void Update()
    {
    }

    public override void Use(object sender)
    {
        Collect(sender);
    }

    public virtual void Collect(object sender)
    {
        collected = true;
    }

    public static GameObject[] Spawn(GameObject prefab, Transform target, int count, float force)
    {
        return Spawn(prefab, target.position, count, force);
    }

    public static void SpawnAsync(GameObject prefab, Vector3 position, int count, float force, Player collector, float delay)
    {
        collector.StartCoroutine(CollectAfter(Spawn(prefab, position, count, force), collector, delay));
    }

    static GameObject[] Spawn(GameObject prefab, Vector3 position, int count, float force)
    {
        GameObject[] spawned = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            spawned[i] = ObjectPoolController.Instantiate(prefab, position, Quaternion.identity);
            Rigidbody body = spawned[i].rigidbody;
            if (body != null)
            {
                body.isKinematic = false;
                body.velocity = Vector3.zero;
                body.AddForce((Vector3.up + Random.insideUnitSphere) * force, ForceMode.Impulse);
            }
        }
        return spawned;
    }

    static IEnumerator CollectAfter(GameObject[] spawned, Player collector, float delay)
    {
        yield return new WaitForSeconds(delay);
        foreach (GameObject obj in spawned)
        {
            Collectable collectable = obj ? obj.GetComponentInChildren<Collectable>() : null;
            if (collectable != null)
            {
                collectable.Collect(collector);
            }
        }
    }
}
