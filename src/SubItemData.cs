/*
 * Serializable pairing of an attachment point with a weakly referenced prefab.
 */
using System;
using UnityEngine;
using AdvancedInspector;

[Serializable, Expandable]
public class SubItemData
{
	[Inspect] public ItemAttachment attachment;
	[Inspect, DisplayAsParent] public WeakReference prefab = new WeakReference();
}
