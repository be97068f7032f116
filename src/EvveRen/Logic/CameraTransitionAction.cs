/*
 * Moves the main camera's CameraBehaviour either to this action's context or to the behaviour's
 * Default, over the clamped transition time. Unlike the additive action, Play returns false when
 * there is no main camera or no CameraBehaviour on it.
 */
using UnityEngine;

namespace EvveRen.Logic
{
	[AdvancedInspector]
	[Descriptor(Name = "Camera Transition")]
	[AddComponentMenu("")]
	public class CameraTransitionAction : LogicAction
	{
		[SerializeField]
		private bool			transitionToDefault;

		[Inspect]
		public bool				TransitionToDefault
		{
			get { return (transitionToDefault); }
			set { transitionToDefault = value; }
		}

		[SerializeField]
		private float			transitionTime;

		[Inspect]
		public float			TransitionTime
		{
			get { return (transitionTime); }
			// Negative values clamp to zero; any positive value is kept.
			set { transitionTime = Mathf.Clamp(value, 0, float.MaxValue); }
		}

		[SerializeField]
		private CameraContext	context = new CameraContext();

		[Inspect("IsTransitionToDefault")]
		public CameraContext	Context
		{
			get { return (context); }
			set { context = value; }
		}

		/// <summary>
		/// Returns the inverse of TransitionToDefault, so it is true only while a custom context is
		/// the target.
		/// </summary>
		public bool				IsTransitionToDefault()
		{
			return (!TransitionToDefault);
		}

		public override bool	Play()
		{
			if (Camera.main == null)
				return (false);
			CameraBehaviour	behaviour = Camera.main.GetComponent<CameraBehaviour>();
			if (behaviour == null)
				return (false);

			if (!transitionToDefault)
				behaviour.Transition(context, transitionTime);
			else
				behaviour.Transition(behaviour.Default, transitionTime);
			return (true);
		}

		public override void Copy()
		{
			context = context.Copy();
		}
	}
}
