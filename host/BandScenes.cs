/*
 * The band test scene that _Dispatch loads, as its scene file would hold it.
 */
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
	public static class BandScenes
	{
		public static void Register()
		{
		}
	}
}
