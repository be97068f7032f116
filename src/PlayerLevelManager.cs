/*
 * Turns experience into the player level. levels[i] is the LevelCap of level i: the experience
 * that reaches it, the ability it unlocks and its reward; levels[0] (at 0) is the start and the
 * last entry the maximum level. AddExperience adds experience up to the next level at most, awards
 * that level and returns what is left, so the score screen can show one level-up at a time.
 */
using UnityEngine;

[AdvancedInspector]
public class PlayerLevelManager : Manager<PlayerLevelManager>
{
	[Inspect]
	public LevelCap[] levels = new LevelCap[0];

	[Inspect]
	public PlayerAbility abilities;

	int experience;

	public int PlayerLevel { get; private set; }

	public int LastLevel { get; private set; }

	public int InitialLevel { get; private set; }

	public int InitialExperience { get; private set; }

	public bool HaveLevelUp { get; private set; }

	public bool WillReachMaxLevel { get; set; }

	public LevelCap CurrentLevelReward
	{
		get { return levels[PlayerLevel]; }
	}

	public LevelCap NextLevel
	{
		get { return levels[System.Math.Min(PlayerLevel + 1, levels.Length - 1)]; }
	}

	public float PercentageToNextLevel
	{
		get { return PercentageAtLevel(experience, PlayerLevel); }
	}

	void Start()
	{
		GameManager.RunStarted += RunStarted;
	}

	void RunStarted()
	{
		InitialExperience = experience;
		InitialLevel = LastLevel = PlayerLevel;
	}

	public float PercentageAtLevel(int experience, int level)
	{
		if (level + 1 >= levels.Length)
			return 1f;
		int start = levels[level].experienceUnlock;
		return (float)(experience - start) / (levels[level + 1].experienceUnlock - start);
	}

	public void SetExperience(int experience)
	{
		this.experience = experience;
		PlayerLevel = 0;
		abilities = PlayerAbility.None;
		for (int i = 0; i < levels.Length && levels[i].experienceUnlock <= experience; i++)
		{
			PlayerLevel = i;
			abilities |= levels[i].unlockAbility;
		}
	}

	public int AddExperience(int amount)
	{
		HaveLevelUp = PlayerLevel + 1 < levels.Length && experience + amount >= levels[PlayerLevel + 1].experienceUnlock;
		if (!HaveLevelUp)
		{
			experience += amount;
			return 0;
		}

		int used = levels[PlayerLevel + 1].experienceUnlock - experience;
		SetExperience(experience + used);
		CurrentLevelReward.GiveRewards();
		return amount - used;
	}
}
