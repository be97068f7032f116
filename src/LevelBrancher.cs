/*
 * Holds inspector-assigned scene paths for left, middle and right, each paired with a runtime-only
 * branch field that is never serialized.
 */
using System;
using AdvancedInspector;
using UnityEngine;

[AdvancedInspector]
public class LevelBrancher : MonoBehaviour
{
	[AllowSceneObject]
	[Inspect]
	public Path leftPath;
	[NonSerialized] public LevelBranch leftBranch;

	[AllowSceneObject]
	[Inspect]
	public Path middlePath;
	[NonSerialized] public LevelBranch middleBranch;

	[AllowSceneObject]
	[Inspect]
	public Path rightPath;
	[NonSerialized] public LevelBranch rightBranch;
}
