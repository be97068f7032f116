/*
 * Pairs the chosen GPI section with its spawned game object.
 */
using UnityEngine;

public class GPIInstance
{
    public GPISection data;
    public GameObject gameObject;

    public GPIInstance(GPISection data, GameObject gameObject)
    {
        this.data = data;
        this.gameObject = gameObject;
    }
}
