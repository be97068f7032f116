/*
 * Drops a pooled spark every distanceToSpawnSpark units the object travels from its last drop, up
 * to sparkLimit per enable, each placed two units behind along the velocity with a tokenTimeToLive
 * self-destruct fuse. OnEnable resets the count and start point, so each enable starts fresh.
 */
using UnityEngine;

public class LucrativeShotBehavior : MonoBehaviour
{
	public float distanceToSpawnSpark;
	public int sparkLimit;
	public float tokenTimeToLive;

	private float distanceSoFar;
	private Vector3 startPosition;
	private int sparkCount;
	private Rigidbody rigid;

	void OnEnable()
	{
		sparkCount = 0;
		startPosition = transform.position;
		rigid = GetComponent<Rigidbody>();
	}

	void Update()
	{
		distanceSoFar = (transform.position - startPosition).magnitude;

		if(distanceSoFar >= distanceToSpawnSpark && sparkCount < sparkLimit)
		{
			SpawnSpark();
		}
	}

	void SpawnSpark()
	{
		distanceSoFar = 0;
		startPosition = transform.position;

		GameObject spark = ObjectPoolController.Instantiate(Manager<RewardManager>.Instance.spark, 
		                                    transform.position - rigid.velocity.normalized * 2.0f,
		                                    Quaternion.identity);

		Rigidbody sparkRigid = spark.GetComponent<Rigidbody>();
		// Resets physics and collider state on the pooled spark so it starts from rest.
		sparkRigid.isKinematic = false;
		sparkRigid.velocity = Vector3.zero;
		spark.GetComponent<SphereCollider>().enabled = true;

		SelfDestruct selfDestruct = spark.GetComponent<SelfDestruct>();
		
		if(selfDestruct == null)
		{
			selfDestruct = spark.AddComponent<SelfDestruct>();
		}

		selfDestruct.fuse = tokenTimeToLive;
		selfDestruct.Restart();
		Manager<StatsManager>.Instance.CreateSpark();
		sparkCount++;
	}
}
