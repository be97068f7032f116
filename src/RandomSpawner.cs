/*
 * Spawns one prefab, chosen at random from a list, under this object after a 0.5 to 2 second
 * delay. Entries flagged as sport-specific are eligible only when they match the player's current
 * projectile type. A gizmo marks the spawn point and its facing.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

[AdvancedInspector]
[ExecuteInEditMode]
public class RandomSpawner : MonoBehaviour {
	
	[Serializable, Expandable]
	public class SpawnWrapper
	{
		[Inspect]
		public GameObject prefab;
		
		[Inspect]
		public bool sport = false;
		[Inspect("IsSport")]
		public SportType type;
		
		public bool IsSport() { return sport; }
	}
	
	[SerializeField, Inspect]
	List<SpawnWrapper> prefabs = new List<SpawnWrapper>();
	
	void Start()
	{
		// The class also runs in edit mode, so Start returns unless the game is playing.
		if (!Application.isPlaying || prefabs.Count == 0)
		{
			return;
		}
		
		SpawnWrapper[] spawns = GetValids();
		
		if (spawns.Length == 0)
		{
			return;
		}
		
		// The integer Range excludes its upper bound, so index always falls inside spawns.
		int index = UnityEngine.Random.Range(0, spawns.Length);
		
		if (spawns[index].prefab == null)
		{
			return;
		}
		
		if (spawns[index] != null && spawns[index].prefab != null)
		{
			StartCoroutine(Spawn(spawns[index]));
		}
	}
	
	IEnumerator Spawn(SpawnWrapper wrapper)
	{
		float delay = UnityEngine.Random.Range (0.5f,2f);
		yield return new WaitForSeconds(delay);
		
		GameObject instance = HierarchicalPrefabUtility.Instantiate(wrapper.prefab, transform.position, transform.rotation);
			
		// Parenting ties the spawned object to this spawner's transform.
		instance.transform.parent = transform;
	}
	
	void OnDrawGizmos () 
	{
		Gizmos.color = new Color(0, .75f, 1, .5f);
		
		// Drawn with the object's matrix so the cube follows its position, rotation and scale.
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawCube(Vector3.up * .5f, Vector3.one);
		
		Gizmos.matrix = Matrix4x4.identity;
		Gizmos.DrawLine (transform.position, transform.position + transform.forward);
		Gizmos.DrawLine (transform.position - transform.right, transform.position + transform.right);
	}
	
	SpawnWrapper[] GetValids()
	{
		List<SpawnWrapper> list = new List<SpawnWrapper>();
		
		Type type = Player.Instance.BallBag.GetProjectileType();
		
		foreach(SpawnWrapper wrapper in prefabs)
		{
			// Non-sport entries are always kept. A sport entry is dropped when there is no
			// projectile type, or when the type is one of the five listed balls and the entry's
			// sport differs; any other type keeps it.
			if (wrapper.sport)
			{
				if (type == null)
				{
					continue;
				}
				
				if (type == typeof(BasketBall) && wrapper.type != SportType.Basketball)
				{
					continue;
				}
				
				if (type == typeof(VortexBall) && wrapper.type != SportType.Vortex)
				{
					continue;
				}
				
				if (type == typeof(Football) && wrapper.type != SportType.Football)
				{
					continue;
				}
				
				if (type == typeof(SoccerBall) && wrapper.type != SportType.Soccer)
				{
					continue;
				}
				
				if (type == typeof(Frisbee) && wrapper.type != SportType.Frisbee)
				{
					continue;
				}
			}
			
			list.Add(wrapper);
		}
		
		return list.ToArray();
	}
}
