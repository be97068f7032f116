/*
 * A spark token that, when collected, adds one spark and disables its collider and physics. It
 * also plays a pooled effect, a light flash and a sound whose pitch rises for quick chains of
 * picks. It then flies in an arc to the collector over half a second before its parent is returned
 * to the pool. SoundToken tracks how many picks came in quick succession.
 */
using UnityEngine;
using AdvancedInspector;

/// <summary>
/// This class handles tokens ... eyy
/// </summary>
[AdvancedInspector]
public class Token : Collectable
{
	const float REACH = 0.5f;

	[Inspect]
	public GameObject collectFX;

	[Inspect] 
	public AudioItem soundCollect;

	bool goToTarget;
	Vector3 origin;

	float time;

	[Inspect]
	public float rotationAmount = 70;

	static bool pooled = false;

	/// <summary>
	/// Clears flight state and re-enables the collider that Collect disables; the static flag
	/// preloads collectFX only once for all tokens.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		time = 0;
		origin = Vector3.zero;
		target = null;
		goToTarget = false;
		collider.enabled = true;

		if (!pooled)
		{
			ObjectPoolController.Preload(collectFX);
			pooled = true;
		}
	}

	protected override void Update()
	{
		base.Update();

		if (goToTarget)
		{
			if (target != null)
			{
				time += Time.deltaTime;
				// Progress over REACH seconds, e.g. at time 0.25 the ratio is 0.5, halfway along
				// the slerp toward a point one unit above the target.
				float ratio = time / REACH;
				Vector3 lerpPos = Vector3.Slerp(origin, target.position + target.up, ratio);
				// The sine lift peaks at 2 units at mid-flight and returns to 0 on arrival; the
				// parent is moved, not the token itself.
				lerpPos += transform.up * Mathf.Sin(ratio * Mathf.PI) * 2;
				transform.parent.position = lerpPos;
			}
			// The time only advances while a target exists.
			if (time >= REACH)
			{
				DoDestroy();
			}
		}
		transform.localEulerAngles += Vector3.up * rotationAmount * Time.deltaTime;
	}

	public override void Collect(object sender)
	{
		// Blocks repeated collection of the same token.
		if (collected) return;
		collected = true;
		// A sender that is not a MonoBehaviour still awards the spark and the effects, but the
		// token does not fly.
		if (sender is MonoBehaviour)
		{
			if (sender is Player)
			{
				if ((Player)sender != null)
				{
					GoToTarget(((Player)sender).transform);
				}
			}
			else
			{
				GoToTarget(((MonoBehaviour)sender).transform);
			}
		}

		UserManager.Instance.Sparks++;

		if (collider != null)
		{
			collider.enabled = false;
		}
		Rigidbody rigidBody = transform.parent.GetComponent<Rigidbody>();
		if (rigidBody != null)
		{
			rigidBody.isKinematic = true;
		}

		if (collectFX)
		{
			ObjectPoolController.Instantiate(collectFX, transform.position, transform.rotation);
		}
		if (LightFX.lightFX)
		{
			LightFX.lightFX.flash(transform, Vector3.zero, 3, Color.white, 3, 0.1f);
		}

		if (soundCollect)
		{
			foreach (AudioSubItem asi in soundCollect.subItems)
			{
				// The pitch is set before Pick, so it reflects the count of earlier chained picks.
				asi.pitchShift = SoundToken.Instance.Count * 0.5f;
			}
			SoundToken.Instance.Pick();
			AudioManager.Play(soundCollect, transform.position);
		}
	}

	void DoDestroy()
	{
		ObjectPoolController.Destroy(transform.parent.gameObject);
	}

	public void GoToTarget(Transform target)
	{
		if (!activated)
		{
			this.target = target;
			origin = transform.position;
			this.goToTarget = true;
		}
	}
}

/// <summary>
/// Counts picks that come less than TIME apart. For picks 0.2 s apart, the counts seen are 0, 0, 1,
/// 2, giving pitch shifts 0, 0, 0.5, 1. The count resets once 0.5 s pass with no pick.
/// </summary>
public class SoundToken : IUpdatable
{
	const float TIME = 0.5f;

	float timer;
	int count;

	private SoundToken()
	{
		// Registering with UpdateManager is what makes Update tick; the instance is created lazily
		// on first access.
		UpdateManager.Instance.Register(this);
	}

	static SoundToken instance = null;
	public static SoundToken Instance
	{
		get {
			if (instance == null)
				instance = new SoundToken();
			return instance;
		}
	}

	public int Count
	{
		get { return count; }
	}

	public void Update()
	{
		if (timer > 0f)
		{
			timer -= Time.deltaTime;
		}
		else
		{
			count = 0;
		}
	}

	public void Pick()
	{
		if (timer > 0f)
		{
			count++;
		}
		timer = TIME;
	}
}
