/*
 * Builds a run's score from the sparks gained, the energy gained and the distance covered, then
 * turns it into experience when a run finishes. StartRun zeroes the static counters and subscribes
 * to spark and energy change events. FinishRun unsubscribes on every stop, so subscriptions do not
 * pile up as long as each start is followed by a stop. On a finished run it computes the score,
 * records it in StatsManager and hands it to PlayerLevelManager as experience.
 */
using UnityEngine;

/**
* Keep all score data and compute score until game ended.
*/
[AdvancedInspector]
public class ScoreManager : Manager<ScoreManager>
{
	[Inspect]
	public bool hackExperience = false;

	[Inspect]
	public int sparkValue = 1;

	[Inspect]
	public float multiplier = 1.0f;

	[Inspect]
	public int Sparks
	{
		get { return sparks; }
	}

	[Inspect, ReadOnly]
	public float Energy
	{
		get { return energy; }
	}

	[Inspect, ReadOnly]
	public float Distance
	{
		get { return distance; }
		set { distance = value; }
	}

	public bool firstFinish = false;
	private static int sparks;
	private static float energy;
	private static float distance;
	public static int score;
	public static int scoreForScreen;

	private void Start()
	{
		// The handlers are static methods, so removing them with a new delegate works: delegates
		// to the same static method compare equal.
		GameManager.RunStarted += new GenericEventHandler(StartRun);
		GameManager.RunStopped += new BoolEventHandler(FinishRun);
	}

	private void StartRun()
	{
		sparks = 0;
		energy = 0;
		distance = 0;
		UserManager.Instance.OnSparksChanged += new IntEventHandler(OnSparksChanged);
		EnergyManager.Instance.OnChanged += new FloatEventHandler(OnEnergyChanged);
	}

	private void FinishRun(object sender, bool isFinish)
	{
		UserManager.Instance.OnSparksChanged -= new IntEventHandler(OnSparksChanged);
		EnergyManager.Instance.OnChanged -= new FloatEventHandler(OnEnergyChanged);

		if (isFinish)
		{
			score = 0;
			score += sparks * sparkValue;
			// Example: 50 sparks at sparkValue 1, distance 1234.7 and energy 300.9 give 50 + 1234
			// + 300 = 1584; a multiplier of 1.5 then gives 2376.
			score += (int)distance + (int)energy;
			score = (int)(score * multiplier);
			if (hackExperience)
			{
				score += 1000000;
			}
			StatsManager.Instance.NewScore(score);
			StatsManager.Instance.NewDistance((int)distance);
			// NewScore and NewDistance run before AddExperienceAnimation, so the statistics get
			// the raw score and not the experience result.
			firstFinish = true;
			AddExperienceAnimation();
		}
	}

	public void ApplyBooster(float booster)
	{
		// Adds a truncated share of this run's sparks to the user's balance, e.g. 50 sparks with
		// booster 0.5 adds 25.
		UserManager.Instance.Sparks += (int)(sparks * booster);
	}

	public static void OnLevelUpHappened()
	{
		PlayerLevelUpScreen.Instance.SetLevelUpData(PlayerLevelManager.Instance.NextLevel.reward, PlayerAbility.None);
	}

	public static void AddExperienceAnimation()
	{
		// Keeps the pre-experience score for display and analytics, then replaces score with what
		// AddExperience returns.
		scoreForScreen = score;
		score = PlayerLevelManager.Instance.AddExperience(score);
		if (ScoreScreen.Instance != null)
		{
			ScoreScreen.Instance.AnimateScore(score);
		}
	}

	private static void OnSparksChanged(object sender, int delta)
	{
		// Only gains count, so spending sparks mid-run does not lower the run total.
		if (delta > 0)
		{
			sparks += delta;
		}
	}

	private static void OnEnergyChanged(object sender, float delta)
	{
		if (delta < 0)
		{
			return;
		}
		energy += delta;
	}
}
