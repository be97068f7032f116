/*
 * On Awake, instantiates the prefab listed for the sport matching the player's current projectile
 * type and parents it here, optionally turning off dunking on the spawned SuperAction.
 */
using UnityEngine;

using System;

[AdvancedInspector]
public class SportSpawn : MonoBehaviour 
{
	[Serializable, Expandable]
	class SportSpawnWrapper
	{
		[Inspect]
		public SportType type;
		
		[Inspect]
		public GameObject prefab;
	}
	
	[Inspect, SerializeField]
    public bool disableDunk = false;
	
	[Inspect, SerializeField]
	SportSpawnWrapper[] sports;
	
	void Awake()
	{
		Type type = Player.Instance.BallBag.GetProjectileType();
		
		// With no projectile type, or a type not in the chain below, nothing is spawned.
		if (type == null)
		{
			return;
		}
		
		if (type == typeof(BasketBall))
		{
		    Switch(SportType.Basketball);
		}
		else if (type == typeof(VortexBall))
		{
			Switch(SportType.Vortex);
		}
		else if (type == typeof(SoccerBall))
		{
			Switch(SportType.Soccer);
		}
		else if (type == typeof(Football))
		{
			Switch(SportType.Football);
		}
		else if (type == typeof(Frisbee))
		{
			Switch(SportType.Frisbee);
		}
	}
	
	void Switch(SportType type)
	{
		// Only the first entry with a matching sport is used.
		for(int i=0;i<sports.Length;i++)
		{
			if (sports[i].type == type)
			{
                GameObject instance = HierarchicalPrefabUtility.Instantiate(sports[i].prefab, transform.position, transform.rotation);
                if (disableDunk)
                {
                    // Needs a SuperAction somewhere in the prefab's children whenever disableDunk
                    // is set.
                    instance.GetComponentInChildren<SuperAction>().disableDunk = true;
                }

				instance.transform.parent = transform;
			break;
			}
		}
	}
}
