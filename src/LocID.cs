/*
 * Base for serializable references to a localized entry by bundle ID and id.
 */
using UnityEngine;
using System;

[Serializable]
public abstract class LocID
{
	public const string INVALID_ID = "";
	public string id = string.Empty;
	public string bundleID = string.Empty;

	protected LocID() {}

	[ReadOnly]
	[Inspect]
	public LocalizationMetadata Metadata { get { return ((id != string.Empty) ? LocalizationManager.GetMetadata(bundleID, id) : null); } }
}
