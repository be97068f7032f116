/*
 * The inventory under Resources "Inventory/" (characters, hats, skills, projectiles, jumps, boosters) and the time-limited bonuses, plainest form, blank icons.
 */
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
	public static class Items
	{
		public static void Register()
		{
		}
	}
}
