/*
 * Holds one tunable set of player values, grouped in the inspector as speed, dash, air, slam,
 * grind and damage. The player keeps these in its stats array, which the recovery skills walk
 * entry by entry. dropCollectableRange's Inspect attribute names IsDrop, which returns
 * dropCollectable.
 */
using UnityEngine;

[System.Serializable]
[Expandable]
public class PlayerStat
{
	[Inspect]
	public bool isPower;

	#region Speed
	[Descriptor(Group = "Speed")]
	[Inspect]
	public float minRunSpeed = 20.0f;

	[Descriptor(Group = "Speed")]
	[Inspect]
	public float maxRunSpeed = 30.0f;

	[Descriptor(Group = "Speed")]
	[Inspect]
	public float timeToMaxSpeed = 0.1f;

	[Descriptor(Group = "Speed")]
	[Inspect]
	public float strafeSpeed = 5.0f;
	#endregion

	#region Dash
	[Descriptor(Group = "Dash")]
	[Inspect]
	public float dashSpeed = 25.0f;
	[Descriptor(Group = "Dash")]
	[Inspect]
	public float dashDuration = 0.5f;
	[Descriptor(Group = "Dash")]
	[Inspect]
	public float dashCooldown = 5.0f;
	#endregion

	#region Air
	[Descriptor(Group = "Air")]
	[Inspect]
	public float airControl = 0.5f;
	[Descriptor(Group = "Air")]
	[Inspect]
	public float hopDelay = 0.25f;
	[Descriptor(Group = "Air")]
	[Inspect]
	public float hopVelocity = 5.0f;
	[Descriptor(Group = "Air")]
	[Inspect]
	public float jumpVelocity = 15.0f;

	#endregion

	#region Slam
	[Descriptor(Group = "Slam")]
	[Inspect]
	public bool dropCollectable;

	[Descriptor(Group = "Slam")]
	[Inspect("IsDrop")]
	public float dropCollectableRange = 10.0f;

	[Descriptor(Group = "Slam")]
	[Inspect]
	public float slamCooldown = 0.5f;
	[Descriptor(Group = "Slam")]
	[Inspect]
	public float slamVelocity = 15.0f;
	[Descriptor(Group = "Slam")]
	[Inspect]
	public float slamHangTime = 0.25f;

	[Descriptor(Group = "Slam")]
	[Inspect]
	public float slamDamageDistance = 3.0f;
	[Descriptor(Group = "Slam")]
	[Inspect]
	public float slamPushDistance = 6.0f;
	[Descriptor(Group = "Slam")]
	[Inspect]
	public float slamPushForce = 5000.0f;

	public bool IsDrop()
	{
		return dropCollectable;
	}
	#endregion

	#region Grind
	[Descriptor(Group = "Grind")]
	[Inspect]
	public float grindSpeed = 25.0f;
	#endregion

	#region Damage
	[Descriptor(Group = "Damage")]
	[Inspect]
	public ObstacleStrength stumbleStrength = ObstacleStrength.Strong;

	[Descriptor(Group = "Damage")]
	[Inspect]
	public float stumbleTime = 2.0f;

	/// <summary>
	/// The recovery skills scale this in place and write back their saved copy when destroyed, so a
	/// change made while one is active is overwritten.
	/// </summary>
	[Descriptor(Group = "Damage")]
	[Inspect]
	public float recoveryTime = 10.0f;
	#endregion
}
