/*
 * On each player slam, swaps the player's gravity and counter-gravity for this component's values
 * and parents an FX instance to the player for duration seconds. Slam saves the prior values.
 * Update restores them once the duration has run out, and OnDestroy restores them if an instance
 * is still live and unsubscribes from the slam event.
 */
using UnityEngine;

[AdvancedInspector]
public class ButterflySkill : MonoBehaviour 
{
	[Inspect]
	public float gravity = 10.0f;
	[Inspect]
	public float counterGravity = 10.0f;
	[Inspect]
	public float duration = 10.0f;
	[Inspect]
	public float cooldown = 20.0f;
	[AllowSceneObject]
	[Inspect]
	public GameObject FX;
	[Inspect]
	public GameObject tokenMagnet;


	float timerCooldown = 0;
	float timerDuration = 0;
	float realGravity;
	float realCounterGravity;
	GameObject instance;

	void Awake()
	{
		Player.Instance.OnSlam += Slam;
	}

	void Update()
	{
		timerCooldown -= Time.deltaTime;
		timerDuration -= Time.deltaTime;
		if(instance != null && timerDuration <= 0f)
		{
			Destroy(instance);
			Player.Instance.gravity = realGravity;
			Player.Instance.counterGravity = realCounterGravity;
		}
	}

	void Slam()
	{
		// A slam is ignored while an effect runs or the cooldown is unspent; both timers start at
		// the slam, so with cooldown 20 and duration 10 the next slam works ten seconds after the
		// effect ends.
		if (FX == null || timerCooldown > 0 || timerDuration > 0) return;
		
		if(instance != null)
			Destroy(instance);
		realGravity = Player.Instance.gravity;
		realCounterGravity = Player.Instance.counterGravity;
		Player.Instance.gravity = gravity;
		Player.Instance.counterGravity = counterGravity;
		timerCooldown = cooldown;
		timerDuration = duration;
		instance = Instantiate(FX.gameObject, Player.Instance.transform.position, Player.Instance.transform.rotation) as GameObject;
		instance.transform.parent = Player.Instance.transform;
		instance.transform.localRotation = Quaternion.identity;
		instance.transform.localPosition = Vector3.zero;
	}

	void OnDestroy()
	{
		Player.Instance.OnSlam -= Slam;
		if (instance != null)
		{
			Destroy(instance);
			Player.Instance.gravity = realGravity;
			Player.Instance.counterGravity = realCounterGravity;
		}
	}
}
