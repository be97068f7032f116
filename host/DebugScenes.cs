/*
 * The scenes _Dispatch loads besides the game and the band test: _Dispatch itself, the Localytics test scene, ScanVortexScene, the cannon game.
 */
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
	public static class DebugScenes
	{
		public static void Register()
		{
		}
	}
}
