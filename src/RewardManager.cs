/*
 * The rewards outside a run's score. A band sync awards bandReward, firstSyncReward the first time
 * ever, and combo sparks when it follows the previous sync within comboTime. The daily reward is
 * offered once a day; days redeemed in a row pick the next of dailyRewards, a missed day starts
 * the row again. The first sync, the last reward day and the days in a row are kept in PlayerPrefs.
 */
using System;
using UnityEngine;

[AdvancedInspector]
public class RewardManager : Manager<RewardManager>
{
	const string SYNCED = "AlreadySynced";
	const string REWARD_DAY = "DailyRewardDay";
	const string DAY_IN_ROW = "DailyRewardDayInRow";

	[Inspect]
	public GameObject spark;
	[Inspect]
	public Reward bandReward = new Reward();
	[Inspect]
	public Reward firstSyncReward = new Reward();
	[Inspect]
	public Reward[] dailyRewards = new Reward[0];
	[Inspect]
	public float comboTime = 300f;
	[Inspect]
	public int comboSpark = 10;
	[Inspect]
	public bool isFirstTimeToySync;

	[Inspect, ReadOnly]
	public float comboTimer;
	int combo;

	public float EnergyMultiplier
	{
		get { return Manager<EnergyManager>.Instance.multiplier; }
	}

	public bool alreadySynced
	{
		get { return PlayerPrefs.GetInt(SYNCED) == 1; }
	}

	static int Today
	{
		get { return (int)(DateTime.Now.Ticks / TimeSpan.TicksPerDay); }
	}

	public bool ShowDailyReward
	{
		get { return PlayerPrefs.GetInt(REWARD_DAY) < Today; }
	}

	public int DayInRow
	{
		get { return PlayerPrefs.GetInt(REWARD_DAY) >= Today - 1 ? PlayerPrefs.GetInt(DAY_IN_ROW) : 0; }
	}

	public Reward NextDailyReward
	{
		get { return dailyRewards[DayInRow % dailyRewards.Length]; }
	}

	public TimeSpan TimeSpanUntilRewardExpire
	{
		get { return DateTime.Today.AddDays(1) - DateTime.Now; }
	}

	void Update()
	{
		if (comboTimer > 0f)
			comboTimer -= Time.deltaTime;
	}

	public int GetCurrentComboRewardSpark()
	{
		return combo * comboSpark;
	}

	public void AwardSync(SyncType type)
	{
		combo = comboTimer > 0f ? combo + 1 : 0;
		comboTimer = comboTime;

		if (!alreadySynced)
			firstSyncReward.Award();
		PlayerPrefs.SetInt(SYNCED, 1);

		bandReward.Award();
		Manager<UserManager>.Instance.Sparks += GetCurrentComboRewardSpark();
	}

	public void AwardDailyReward()
	{
		NextDailyReward.Award();
		PlayerPrefs.SetInt(DAY_IN_ROW, DayInRow + 1);
		PlayerPrefs.SetInt(REWARD_DAY, Today);
	}

	public void ResetDailyReward()
	{
		PlayerPrefs.SetInt(DAY_IN_ROW, 0);
	}
}
