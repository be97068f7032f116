/*
 * Keeps the sections of a trail behind the object: a new one each time it has moved minDistance,
 * each dropped after time seconds. ClearTrail forgets them all, so the trail restarts where the
 * object is. Drawing the trail's mesh is record-only here.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponTrail : MonoBehaviour
{
    public float time = 0.5f;
    public float minDistance = 0.1f;

    List<TronTrailSection> sections = new List<TronTrailSection>();

    void LateUpdate()
    {
        Vector3 position = transform.position;
        if (sections.Count == 0 || (sections[0].point - position).sqrMagnitude > minDistance * minDistance)
        {
            TronTrailSection section = new TronTrailSection(position, Time.time);
            section.upDir = transform.up;
            sections.Insert(0, section);
        }
        while (sections.Count > 0 && Time.time > sections[sections.Count - 1].time + time)
        {
            sections.RemoveAt(sections.Count - 1);
        }
    }

    public void ClearTrail()
    {
        sections.Clear();
    }
}
