/*
 * Moves the actor's transform along three per-axis curves, offset from the position captured in
 * Enable. Enable must therefore run before Play, which advances time each frame until the latest
 * final key among the curves.
 */
using UnityEngine;

namespace EvveRen.Logic
{
	[Descriptor(Name = "Anim Mover")]
	[AdvancedInspector]
	[AddComponentMenu("")]
	public class AnimMoverAction : LogicAction
	{
		[SerializeField]
		private AnimationCurve	xPosition = AnimationCurve.Linear(0f, 0f, 1f, 0f);

		[Descriptor(1, 0, 0)]
		[Inspect]
		public AnimationCurve	XPosition
		{
			get { return (xPosition); }
			set { xPosition = value; }
		}

		[SerializeField]
		private AnimationCurve	yPosition = AnimationCurve.Linear(0f, 0f, 1f, 0f);

		[Inspect]
		[Descriptor(0, 1, 0)]
		public AnimationCurve	YPosition
		{
			get { return (yPosition); }
			set { yPosition = value; }
		}

		[SerializeField]
		private AnimationCurve	zPosition = AnimationCurve.Linear(0f, 0f, 1f, 0f);

		[Descriptor(0, 0, 1)]
		[Inspect]
		public AnimationCurve	ZPosition
		{
			get { return (zPosition); }
			set { zPosition = value; }
		}

		private float	time = 0f;
		private float	maxTime;

		private Vector3	originPosition;

		public override void Enable()
		{
			time = 0f;

			// The last key's time is read from each curve, so every curve needs at least one key.
			// The largest of the three becomes maxTime; for example, end times of 1, 2.5 and 0.5
			// give 2.5.
			float	x = xPosition.keys[xPosition.keys.Length - 1].time;
			float	y = yPosition.keys[yPosition.keys.Length - 1].time;
			float	z = zPosition.keys[zPosition.keys.Length - 1].time;

			if (x >= y && x >= z)
				maxTime = x;
			else if (y >= x && y >= z)
				maxTime = y;
			else
				maxTime = z;

			if (actor.Instance == null)
				return;

			// The origin is captured once, so the curve values are offsets from where the actor
			// stood when enabled, not from its current position.
			originPosition = actor.Instance.transform.position;
		}

		public override bool Play()
		{
			if (actor.Instance == null)
				return true;

			time += Time.deltaTime;

			actor.Instance.transform.position = originPosition + new Vector3(xPosition.Evaluate(time), yPosition.Evaluate(time), zPosition.Evaluate(time));

			// Play returns false while time is below maxTime. For maxTime 2.5 at 60 frames per
			// second, that is about 150 frames.
			return time >= maxTime;
		}
	}
}
