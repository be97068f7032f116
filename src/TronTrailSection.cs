/*
 * Holds one trail sample, a point, an up direction and a time; the two-argument constructor leaves
 * upDir at zero.
 */
using UnityEngine;

class TronTrailSection
{
    public Vector3 point;
    public Vector3 upDir;
    public float time;

    public TronTrailSection() { }
    public TronTrailSection(Vector3 p, float t)
    {
        this.point = p;
        this.time = t;
    }
}
