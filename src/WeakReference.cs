/*
 * Keeps a serialized Resources path and loads the asset with Resources.Load whenever Object is
 * read or implicitly converted.
 */
using System;
using UnityEngine;

[Serializable]
[AdvancedInspector]
public class WeakReference
{
	[SerializeField]
	public string path;

	[Inspect]
	public UnityEngine.Object Object
	{
		get { return Resources.Load(path); }
	}

	public static implicit operator UnityEngine.Object (WeakReference reference)
	{
		return reference.Object;
	}
}
