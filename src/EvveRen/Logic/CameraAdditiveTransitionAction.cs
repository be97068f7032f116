/*
 * Adds an additive camera context, or removes one, on the actor's CameraBehaviour over a
 * transition time. Play returns true even when the actor or the behaviour is missing.
 */
using UnityEngine;

namespace EvveRen.Logic
{
	[AddComponentMenu("")]
	[Descriptor(Name = "Camera Additive Transition")]
	[AdvancedInspector]
	public class CameraAdditiveTransitionAction : LogicAction
	{
		[SerializeField]
		private bool				remove;

		[Inspect]
		public bool					Remove
		{
			get { return (remove); }
			set { remove = value; }
		}

		[SerializeField]
		private float				transitionTime;

		[Inspect]
		public float				TransitionTime
		{
			get { return (transitionTime); }
			// Negative times are clamped to zero, but only when set through this property and not
			// through the serialized field.
			set { transitionTime = Mathf.Clamp(value, 0, float.MaxValue); }
		}

		[SerializeField]
		private CameraContext		context = new CameraContext();

		[Inspect("IsRemove", false)]
		public CameraContext		Context
		{
			get { return (context); }
			set { context = value; }
		}

		public bool					IsRemove()
		{
			return (Remove);
		}

		public override bool		Play()
		{
			if (actor.Instance == null)
				return (true);

			CameraBehaviour			behaviour = actor.Instance.GetComponent<CameraBehaviour>();

			if (behaviour == null)
				return (true);

			// When remove is set, the context is ignored and only the transition time is passed
			// on.
			if (!remove)
				behaviour.AdditiveTransition(context, transitionTime);
			else
				behaviour.RemoveAdditive(transitionTime);
			
			return (true);
		}

		/// <summary>
		/// Only the context is replaced with its copy; the other settings keep their values.
		/// </summary>
		public override void Copy()
		{
			context = context.Copy();
		}
	}
}
