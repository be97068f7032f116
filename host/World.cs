/*
 * The game world scene "01 - Game": the Player with its camera, the spawner objects, MenuCamera and the intro scene, as the scene file would hold them.
 */
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
	public static class World
	{
		public static void Register()
		{
		}
	}
}
