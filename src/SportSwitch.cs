/*
 * On Start, swaps this object's MeshRenderer material for the one listed under the player's
 * current projectile sport, but only when the level generator reports a sport container.
 */
using System;

using UnityEngine;

[AdvancedInspector]
public class SportSwitch : MonoBehaviour 
{
	[Serializable, Expandable]
	class SportSwitchWrapper
	{
        [Inspect]
		public SportType type;

        [Inspect]
		public Material material;
	}
	
	[Inspect, SerializeField]
	SportSwitchWrapper[] sports;
	
	void Start()
	{
		Type type = Player.Instance.BallBag.GetProjectileType();
		
		if (type == null || !Manager<LevelGeneratorManager>.Instance.IsContainerSport)
		{
			return;
		}
		
		if (type == typeof(BasketBall))
		{
		    Switch (SportType.Basketball);
		}
		else if (type == typeof(VortexBall))
		{
			Switch (SportType.Vortex);
		}
		else if (type == typeof(SoccerBall))
		{
			Switch (SportType.Soccer);
		}
		else if (type == typeof(Football))
		{
			Switch (SportType.Football);
		}
		else if (type == typeof(Frisbee))
		{
			Switch (SportType.Frisbee);
		}
	}
	
	void Switch(SportType type)
	{
		// The first matching entry wins; a null material leaves the renderer unchanged, and no
		// match changes nothing.
		for(int i=0;i<sports.Length;i++)
		{
			if (sports[i].type == type)
			{
				if (sports[i].material != null)
				{
					MeshRenderer renderer = GetComponent<MeshRenderer>();
					renderer.material = sports[i].material;
				}
			break;
			}
		}
	}
}
