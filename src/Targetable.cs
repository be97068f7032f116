/*
 * A registered target that the player shoots when it is clicked, with a world-space aim point
 * derived from a local offset.
 */
using AdvancedInspector;
using UnityEngine;
using EvveRen.Services;

[Registerable]
[AdvancedInspector]
public class Targetable : RegisteredMonoBehaviour
{
	public bool used;

	[Inspect]
	public TargetPriority priority = TargetPriority.Medium;
	
	[SerializeField]
	[Inspect]
	private Vector3 target = Vector3.zero;

	[Inspect]
	public bool shootOnTouch = true;

	public Vector3 Target
	{
		get
		{
			// Converts the local offset on every read, so the aim point follows the object's
			// movement, rotation and scale.
			return transform.TransformPoint(target);
		}
	}

	protected override void Awake()
	{
		base.Awake();
	}

	void OnMouseDown()
	{
		// Ignored when there is no player, when touch shooting is off, or when used is set.
		if (Player.Instance == null || !shootOnTouch || used) return;
		Player.Instance.Shot(this);
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.black;
		Gizmos.DrawWireSphere(gameObject.transform.TransformPoint(target), 0.25f);
	}
}
