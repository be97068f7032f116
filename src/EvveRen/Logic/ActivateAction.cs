/*
 * Sets each referenced GameObject active or inactive according to the activate flag. References
 * that convert to null are skipped, and the action always returns true.
 */
using UnityEngine;

namespace EvveRen.Logic
{
	[AdvancedInspector]
	[Descriptor(Name = "Activate GameObject")]
	[AddComponentMenu("")]
	public class ActivateAction : LogicAction
	{
		[Inspect]
		public LogicReference[] targets;
		[Inspect]
		public bool			activate = true;

		public override bool Play()
		{
			foreach (LogicReference target in targets)
			{
				GameObject	game = (GameObject)target;

				if (game == null)
					continue;

				game.SetActive(activate);
			}
			return (true);
		}
	}
}
