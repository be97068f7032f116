/*
 * Places copies of a template object along a path when the component wakes. It places either a
 * fixed count spread evenly from start to end, or one copy per distance step along the path's
 * length. Awake sizes the instance array and starts a coroutine that waits a short random time,
 * then creates one copy per frame and parents it under this object. OnDestroy destroys whatever
 * copies exist. PathData is a base class whose Draw hook receives a path node and does nothing by
 * default.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

using UnityEngine;

[AdvancedInspector]
public abstract class PathData : ComponentMonoBehaviour
{
    public virtual void Draw(Path.Node node)
    {
    }
}

[AdvancedInspector]
public class PathSpawner : MonoBehaviour
{
    public enum SpawnType
    {
        Count,
        Distance,
    }

    [SerializeField]
    private GameObject template;

    [SerializeField]
    private Path path;

    [SerializeField]
    private SpawnType type;

    private GameObject[] instances;

    [SerializeField]
    private bool isActive = true;

    [Inspect]
    public bool Active
    {
        get { return isActive; }
        set
        {
            isActive = value;
        }
    }
    [Inspect]
    public GameObject Template
    {
        get { return template; }
        set { template = value; }
    }

    [Inspect]
    [AllowSceneObject]
    public Path Path
    {
        get { return path; }
        set { path = value; }
    }

    [Inspect]
    public SpawnType Type
    {
        get { return type; }
        set { type = value; }
    }

    [SerializeField]
    private int count = 5;

    [Inspect("IsSpawnCount")]
    public int Count
    {
        get { return count; }
        set { count = value; }
    }

    public bool IsSpawnCount() { return type == SpawnType.Count; }

    [SerializeField]
    private float distance = 5;

    [Inspect("IsSpawnCount", false)]
    public float Distance
    {
        get { return distance; }
        set { distance = value; }
    }

    void Awake()
    {
        // Nothing is spawned, and the array stays null, when the template or path is missing or
        // the spawner is inactive.
        if (template == null || path == null || !isActive)
        {
            return;
        }
        if (type == SpawnType.Count)
        {
            instances = new GameObject[count];
        }
        else
        {
            // Distance mode uses the whole number of steps: a length of 23 with distance 5 gives 4
            // slots.
            instances = new GameObject[(int)(path.TotalLength / distance)];
        }
        StartCoroutine(Spawn());
    }

    IEnumerator Spawn()
    {
        float delay = Random.Range(0.5f,2);
        yield return new WaitForSeconds(delay);
        if (type == SpawnType.Count)
        {
            for (int i = 0; i < count; ++i)
            {
                // Copies are spread over the normalized range 0 to 1, so a count of 5 lands at 0,
                // 0.25, 0.5, 0.75 and 1; a single copy goes at the start.
                Vector3 position = path.Evaluate(count > 1 ? (float)i / (count - 1) : 0f);
                instances[i] = Instantiate(template,position, Quaternion.identity) as GameObject;
                instances[i].transform.parent = gameObject.transform;
                yield return null;
            }
        }
        else
        {
            float total = path.TotalLength;
            for (int i = 0; i < (int)(total / distance); i++)
            {
                // Steps start at the path origin, so the 4 copies in the example above sit at 0,
                // 5, 10 and 15.
                Vector3 position = path.GetPosition(i * distance);
                instances[i] = Instantiate(template, position, Quaternion.identity) as GameObject;
                instances[i].transform.parent = gameObject.transform;
                yield return null;
            }
        }
    }

    void OnDestroy()
    {
        if (instances == null)
        {
            return;
        }

        for (int i = 0; i < instances.Length; ++i)
        {
            if (instances[i] == null)
            {
                continue;
            }

            Destroy(instances[i]);
            instances[i] = null;
        }
    }
}
