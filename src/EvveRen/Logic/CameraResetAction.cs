/*
 * Resets the context of the CameraBehaviour on the main camera if both exist, and returns true in
 * every case.
 */
using UnityEngine;

namespace EvveRen.Logic
{
	[Descriptor(Name = "Camera Reset")]
	[AddComponentMenu("")]
	[AdvancedInspector]
	public class CameraResetAction : LogicAction
	{
		public override bool Play()
		{
			CameraBehaviour		behaviour = Camera.main != null ? Camera.main.GetComponent<CameraBehaviour>() : null;

			if (behaviour == null)
				return (true);

			behaviour.ContextReset();

			return (true);
		}
	}
}
