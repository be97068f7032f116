/*
 * Drops one spark each time the player's base animator layer enters the DoubleJump state, launched
 * ahead along the path with forward force scaled by the player's speed plus upward force along the
 * path normal. inside stays set for the whole state, so one long double jump spawns only once.
 * stopVelocityOnHit adds the behaviour that freezes the spark on collision.
 */
using UnityEngine;

public class LucrativeFlipSkill : MonoBehaviour 
{
	private bool hop;
	private bool inside;
	public float distanceToPlayerSpawn;
	public float forwardPower;
	public float upPower;
	public bool stopVelocityOnHit;

	void FixedUpdate () 
	{
		if(Player.Instance.Animator.GetCurrentAnimatorStateInfo(0).IsName("DoubleJump") && !hop && !inside)
		{
			hop = true;
			inside = true;
		}
		else if(!Player.Instance.Animator.GetCurrentAnimatorStateInfo(0).IsName("DoubleJump"))
		{
			inside = false;
		}

		if(hop) 
		{
			hop = false;

			GameObject spark = (GameObject)Instantiate(Manager<RewardManager>.Instance.spark,
			                                          Player.Instance.transform.position + Player.Instance.pathForward.normalized * distanceToPlayerSpawn,
			                                          Player.Instance.transform.rotation);
			spark.GetComponent<MakeDrop>().Drop();
			spark.rigidbody.AddForce(Player.Instance.pathForward.normalized * (Player.Instance.CurrentSpeed * forwardPower) + Player.Instance.pathNormal.normalized * upPower);

			if(stopVelocityOnHit)
			{
				spark.AddComponent<LucrativeFlipBehavior>();
			}

			Manager<StatsManager>.Instance.CreateSpark();
		}
	}
}
