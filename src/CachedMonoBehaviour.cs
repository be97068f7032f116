/*
 * Base class that reads the collider, rigidbody and transform once in Awake and hides the
 * inherited properties with those stored references. Subclasses that override Awake must call the
 * base version, or all three stay null. UpdateCache must run again after components are added or
 * removed.
 */
using UnityEngine;

public abstract class CachedMonoBehaviour : MonoBehaviour
{
	private Collider cachedCollider;
	public new Collider collider
	{
		get { return cachedCollider; }
	}

	private Rigidbody cachedrigidbody;
	public new Rigidbody rigidbody
	{
		get { return cachedrigidbody; }
	}

	private Transform cachedtransform;
	public new Transform transform
	{
		get { return cachedtransform; }
	}

	protected virtual void Awake()
	{
		UpdateCache();
	}

	protected void UpdateCache()
	{
		this.cachedCollider = base.collider;
		this.cachedrigidbody = base.rigidbody;
		this.cachedtransform = base.transform;
	}
}
