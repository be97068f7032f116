/*
 * Eases Unity's global time scale toward a target over a real-time duration, keeps the physics
 * step proportional to the scale, and supports pause and a physics freeze. All state is static,
 * and the easing moves only while this component's Update runs.
 */
using UnityEngine;

[AdvancedInspector]
public class TimeManager : Manager<TimeManager>
{
	private static float delay;

	private static float timer;

	private static float lastFrame;

	private static float previousScale = 1f;

	private static float targetScale = 1f;

	private static bool physicSuspended;

	private static bool paused;

	/// <summary>
	/// Pausing saves the scale and the remaining ease time, then sets time and the physics step to
	/// zero. Unpausing restores that scale and resumes from the saved time.
	/// </summary>
	public static bool Pause
	{
		get
		{
			return paused;
		}
		set
		{
			if (paused == value)
			{
				return;
			}
			paused = value;
			if (paused)
			{
				TimeManager.previousScale = Time.timeScale;
				TimeManager.delay = TimeManager.timer;
				Time.timeScale = 0f;
				if (!TimeManager.physicSuspended)
				{
					Time.fixedDeltaTime = 0f;
				}
			}
			else
			{
				TimeManager.SetScale(TimeManager.previousScale);
				TimeManager.timer = TimeManager.delay;
			}
		}
	}

	[Inspect]
	private float TimeScale
	{
		get
		{
			return Time.timeScale;
		}
	}

	[Inspect]
	private float DeltaTime
	{
		get
		{
			return Time.deltaTime;
		}
	}

	[Inspect]
	private float FixedDeltaTime
	{
		get
		{
			return Time.fixedDeltaTime;
		}
	}

	/// <summary>
	/// Elapsed time comes from realtimeSinceStartup, so easing goes on even at scale 0. Example: a
	/// delay of 2 with 1.5 s elapsed leaves a timer of 0.5, which gives a fraction of 0.75 between
	/// the previous and target scales.
	/// </summary>
	private void Update()
	{
		if (!TimeManager.paused && TimeManager.targetScale != Time.timeScale)
		{
			TimeManager.timer -= Time.realtimeSinceStartup - TimeManager.lastFrame;
			if (TimeManager.timer > 0f)
			{
				float value = 1f - TimeManager.timer / TimeManager.delay;
				TimeManager.SetScale(TweenFunctions.easeInOutSine(TimeManager.previousScale, TimeManager.targetScale, value));
			}
			else
			{
				TimeManager.SetScale(TimeManager.targetScale);
			}
		}
		// Updated every frame, so the first easing step counts only one frame's time.
		TimeManager.lastFrame = Time.realtimeSinceStartup;
	}

	public static void Set(float scale)
	{
		if (TimeManager.targetScale == scale)
		{
			return;
		}
		// With zero duration, the next Update jumps straight to the target.
		TimeManager.SetTarget(scale, 0f);
	}

	public static void SetTarget(float scale, float time)
	{
		if (TimeManager.targetScale == scale)
		{
			return;
		}
		TimeManager.previousScale = Time.timeScale;
		TimeManager.timer = time;
		TimeManager.delay = time;
		TimeManager.targetScale = scale;
	}

	public static void Reset()
	{
		TimeManager.targetScale = 1f;
		TimeManager.previousScale = 1f;
		Time.timeScale = 1f;
		if (!TimeManager.physicSuspended)
		{
			Time.fixedDeltaTime = 0.02f;
		}
	}

	private static void SetScale(float value)
	{
		// The physics step follows the scale; for example, scale 0.5 gives 0.01 s.
		Time.timeScale = value;
		if (!TimeManager.physicSuspended)
		{
			Time.fixedDeltaTime = 0.02f * value;
		}
	}

	public static void SuspendPhysic()
	{
		// A 10 s step makes FixedUpdate very rare, and the flag stops SetScale, Reset and Pause
		// from overwriting it.
		Time.fixedDeltaTime = 10f;
		TimeManager.physicSuspended = true;
	}

	public static void ResumePhysic()
	{
		Time.fixedDeltaTime = 0.02f * Time.timeScale;
		TimeManager.physicSuspended = false;
	}
}
