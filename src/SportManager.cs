/*
 * Runs a time-attack mode: turning Running on snapshots the lifetime scored-shot count, and the
 * shots scored since then are the current score. Turning Running off awards coins and the reward
 * when the goal is met. A run stop clears the flag directly, bypassing the setter, so no reward is
 * given.
 */
using UnityEngine;

/**
 * Manage the time attack game play
 */
[AdvancedInspector]
public class SportManager : Manager<SportManager>
{
	public bool Running
	{
		get
		{
			return running;
		}
		set
		{
			if (running == value)
			{
				return;
			}
			running = value;
			if (!running)
			{
				Reward();
			}
			else
			{
				// Snapshot used as the baseline by GetCurrentScore.
				start = StatsManager.Instance.ShootScored;
			}
		}
	}

	[Inspect]
	public int goal = 20;
	[Inspect]
	public int coinPerGoal = 4;
	[Inspect]
	public GameObject coinPrefab;
	[Inspect]
	public Reward reward = new Reward();

	private int start;
	private bool running = false;

	void Start()
	{
		GameManager.RunStopped += new BoolEventHandler(OnStop);
	}

	private void OnStop(object sender, bool isFinish)
	{
		// Writes the backing field, so Reward is not called on a run stop.
		running = false;
	}

	public int GetCurrentScore()
	{
		return StatsManager.Instance.ShootScored - start;
	}

	public bool IsSuccessful()
	{
		return GetCurrentScore() >= goal;
	}

	private void Reward()
	{
		if (GetCurrentScore() < goal)
		{
			return;
		}

		AudioManager.Play("GPI_Target_Crowd");
		// Coin count scales with shots scored, not with goal, e.g. 22 shots with coinPerGoal 4
		// spawn 88 coins, 3 units above and 5 ahead of the player.
		Collectable.SpawnAsync(coinPrefab, Player.Instance.transform.position + Player.Instance.transform.up * 3 + Player.Instance.transform.forward * 5, GetCurrentScore() * coinPerGoal, 25.0f, Player.Instance, 0.5f);

		reward.Award();
	}
}
