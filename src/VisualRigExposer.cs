/*
 * Resolves the bone names set in the inspector to Transforms under this object when it starts,
 * using a depth-first search. isReady is raised once every lookup has run, so other code can tell
 * when the fields are filled.
 */
using System;
using UnityEngine;

[AdvancedInspector]
public class VisualRigExposer : MonoBehaviour
{
    [Inspect]
    public String RootName;

    [Inspect, ReadOnly]
    public Transform Root;

    [Inspect]
    public String PelvisName;

    [Inspect, ReadOnly]
    public Transform Pelvis;

    [Inspect]
    public String RightHandName;

    [Inspect, ReadOnly]
    public Transform RightHand;

    [Inspect]
    public String LeftHandName;

    [Inspect, ReadOnly]
    public Transform LeftHand;

    [Inspect]
    public String RightFootName;

    [Inspect, ReadOnly]
    public Transform RightFoot;

    [Inspect]
    public String LeftFootName;

    [Inspect, ReadOnly]
    public Transform LeftFoot;

    [Inspect]
    public String HeadName;

    [Inspect, ReadOnly]
    public Transform Head;

    /// <summary>
    /// Set true only after all seven lookups finish; a bone that wasn't found stays null even then.
    /// </summary>
    public bool isReady;

    void Start()
    {
        this.Root = SearchHierarchyForBone(transform, RootName);
        this.Pelvis = SearchHierarchyForBone(transform, PelvisName);
        this.RightHand = SearchHierarchyForBone(transform, RightHandName);
        this.LeftHand = SearchHierarchyForBone(transform, LeftHandName);
        this.RightFoot = SearchHierarchyForBone(transform, RightFootName);
        this.LeftFoot = SearchHierarchyForBone(transform, LeftFootName);
        this.Head = SearchHierarchyForBone(transform, HeadName);

        this.isReady = true;
    }

    public Transform SearchHierarchyForBone(Transform current, String name)
    {
        // The starting transform itself is checked first and children are searched in order, so
        // with duplicate names the first match in pre-order wins; no match returns null.
        if (current.name == name) return current;

        for (int i = 0; i < current.childCount; ++i)
        {
            var found = SearchHierarchyForBone(current.GetChild(i), name);
            if (found != null)
            {
                return found;
            }
        }

        return null;
    }
}
