/*
 * A super-action target that waits for the player to start running and then removes its parent
 * unless its type matches the player's current projectile. On the first player contact it hands
 * itself to the player and plays a sound. One second later it plays effects and spawns spark
 * rewards, and after another second those sparks are collected automatically.
 */
using System.Collections;
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector]
public class SuperAction : MonoBehaviour
{
	[Inspect] public SuperActionType type;
	[Inspect] public int rewardCount = 20;
	private GameObject[] rewards;
	[Inspect] [AllowSceneObject] public Transform rewardTarget;

	[Inspect] public int energy;

	[Inspect] public Vector3 target;

	[Inspect]
	public AudioItem SoundSuperDunk;

	[Inspect] public GameObject FXSuperDunk;

	private bool isTrigerred;
	[Inspect] public CameraContext[] cameras;
	private Transform bone;

	[Inspect] public bool disableDunk;

	private void Start()
	{
		StartCoroutine(WaitForRun());
	}

	IEnumerator WaitForRun()
	{
		// Polls every frame until a player exists and is running.
		while (Player.Instance == null || !Player.Instance.Running)
		{
			yield return null;
		}

		Projectile projectile = Player.Instance.BallBag.Projectile;	
		
		if (projectile == null)
			DestroyTarget();

		// Matching pairs are BasketBall–Dunk, Football–TouchDown, Frisbee–Frisbee and
		// SoccerBall–Kick; other projectile types keep the target.
		if (projectile is BasketBall && type != SuperActionType.Dunk)
		{
			DestroyTarget();
		}
		else if (projectile is Football && type != SuperActionType.TouchDown)
		{
			DestroyTarget();
		}
		else if (projectile is Frisbee && type != SuperActionType.Frisbee)
		{
			DestroyTarget();
		}
		else if (projectile is SoccerBall && type != SuperActionType.Kick)
		{
			DestroyTarget();
		}
	}

	private void DestroyTarget()
	{
		// Destroys the parent so the whole target goes, not only this trigger.
		Destroy(transform.parent.gameObject);
	}

	void OnTriggerEnter(Collider collider)
	{
		Player p = collider.GetComponent<Player>();
		// isTrigerred makes this fire once per instance, and disableDunk suppresses it.
		if (p == null || isTrigerred || disableDunk) return;
		isTrigerred = true;

		AudioManager.Play("GPI_Target_Superaction", Player.Instance.transform);

		p.SuperAction(this);

		// Timeline: contact at 0 s, PlayFx at 1 s, CollectReward at 2 s.
		Invoke("PlayFx", 1.0f);
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireSphere(transform.TransformPoint(target), 0.25f);
	}

	public void PlayFx()
	{
		if (SoundSuperDunk)
		{
			AudioManager.Play(SoundSuperDunk);
		}

		if (FXSuperDunk)
		{
			Quaternion rot = new Quaternion();
			rot.SetLookRotation(Player.Instance.pathNormal, Player.Instance.pathForward);

			// The field is replaced by the instance, which is placed one unit back along the path
			// direction and parented to the target.
			FXSuperDunk = (GameObject) Instantiate(FXSuperDunk, transform.parent.position - Player.Instance.pathForward, rot);
			FXSuperDunk.transform.parent = transform.parent;
			FXSuperDunk.particleSystem.Play(true);

			if (LightFX.lightFX)
			{
				LightFX.lightFX.flash(FXSuperDunk.transform, Vector3.zero, 4, Color.red, 4, 1);
			}
		}

		SpawnReward();
		Invoke("CollectReward", 1);
	}

	void SpawnReward()
	{
		if (rewardTarget)
		{
			// Spawns rewardCount sparks (20 by default) at rewardTarget; nothing is spawned
			// without a target.
			rewards = Collectable.Spawn(RewardManager.Instance.spark, rewardTarget, rewardCount, 25);
		}
	}

	void CollectReward()
	{
		if (rewards == null) return;
		for (int i = 0; i < rewards.Length; i++)
		{
			// Skips rewards that have already been destroyed.
			if (!rewards[i]) continue;
			Collectable t = rewards[i].GetComponentInChildren<Collectable>();
			if (t != null)
				t.Collect(Player.Instance);
		}
	}
}
