/*
 * The level generator's data under Resources "Generator/": containers of plain track sections and the gameplay patterns (GPI) placed on them.
 */
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
	public static class Track
	{
		public static void Register()
		{
		}
	}
}
