/*
 * Smooth random values that drift with time: Perlin noise sampled along Time.time.
 */
using UnityEngine;

public static class SmoothRandom
{
    // Each axis in -1..1, changing about speed times a second.
    public static Vector3 GetVector3(float speed)
    {
        float t = Time.time * speed;
        return new Vector3(Mathf.PerlinNoise(t, 0f), Mathf.PerlinNoise(t, 10f), Mathf.PerlinNoise(t, 20f)) * 2f - Vector3.one;
    }
}
