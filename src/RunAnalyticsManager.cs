/*
 * Collects per-run values in a RunData instance and sends two analytics events through
 * LocalyticsManager when SendData is called. The first is a summary: sparks, distance and score
 * bucketed into ranges, plus the death cause and the player level. The second reports equipped
 * item names and booster use. StatsManager feeds this class during a run with the death cause,
 * score, distance, spark pickups, power-mode count and power-time strings. ScoreManager,
 * EnergyManager, PlayerLevelManager and InventoryManager are read only at send time. After
 * sending, SendData resets the static booster flags and the per-run fields so the next run starts
 * from zero.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[AdvancedInspector]
/**
 * This class manage the localytics events for 'Game-Play' and 'Game-Play-Summary' tag.
 * The summary tag is send when the player die with all player data of a single run.
 * The game-play tag is send when a new level is display, only for the new level, it send with all tag start with Game-Play-.
 * */
public class RunAnalyticsManager : Manager<RunAnalyticsManager>
{
	[Expandable]
	public class RunData
	{
		public const string EnergyLabel = "Summary-Energy";
		public const string LevelRestartLabel = "Summary-Level-Restart";
		public const string DeathCauseLabel = "Summary-Death-Cause";
		public const string SparksLabel = "Summary-Sparks";
		public const string PowermodeLabel = "Summary-Powermode";
		public const string LevelUpLabel = "Summary-Levelup";
		public const string ScoreLabel = "Summary-Score";
		public const string DistanceLabel = "Summary-Distance";
		public const string SkillTypeLabel = "Gameplay-Skills";
		public const string ProjectileTypeLabel = "Gameplay-Projectiles";
		public const string DoubleJumpTypeLabel = "Gameplay-Double-Jump";
		public const string HatTypeLabel = "Gameplay-Hats";
		public const string AbilityTypeLabel = "Gameplay-Abilities";

		[Inspect]
		public int Energy;
		[Inspect]
		public int EnergyUnit = 1000;
		[Inspect]
		public string EnergyRange = string.Empty;
		[Inspect]
		public int LevelRestart = 0;
		[Inspect]
		public string DeathCause = string.Empty;
		[Inspect]
		public int Sparks = 0;
		[Inspect]
		public int SparksUnit = 100;
		[Inspect]
		public string SparksRange = string.Empty;
		[Inspect]
		public int Powermode = 0;
		[Inspect]
		public int LevelUp;
		[Inspect]
		public int Score = 0;
		[Inspect]
		public int ScoreUnit = 1000;
		[Inspect]
		public string ScoreRange = string.Empty;
		[Inspect]
		public int Distance = 0;
		[Inspect]
		public int DistanceUnit = 1000;
		[Inspect]
		public string DistanceRange = string.Empty;
		[Inspect]
		public string SkillType = string.Empty;
		[Inspect]
		public string ProjectileType = string.Empty;
		[Inspect]
		public string DoubleJumpType = string.Empty;
		[Inspect]
		public string HatType = string.Empty;
		[Inspect]
		public string AbilityType = string.Empty;
	}

	[Inspect]
	public bool logTrackAndPattern = false;
	[Inspect]
	public RunData data = new RunData();
	private string startPowerTime = string.Empty;
	private string stopPowerTime = string.Empty;
	private const string GamePlayTag = "Game-Play";
	private const string GamePlaySummaryTag = "Game-Play-Summary";
	private List<string> patternOrder = new List<string>();
	private List<string> trackOrder = new List<string>();

	private void Start()
	{
		// Records the player level at startup so that SendData has a starting value to raise.
		data.LevelUp = PlayerLevelManager.Instance.PlayerLevel;
	}

	public void SendData()
	{
		data.Energy = (int)EnergyManager.Instance.Energy;
		// Raises LevelUp one step at a time until it equals the current level, e.g. 4 and level 6
		// gives two passes and 6; if the level is not higher it is left as is, and ClearData does
		// not reset it, so it carries into later runs.
		for (int i = data.LevelUp; i < PlayerLevelManager.Instance.PlayerLevel; ++i)
		{
			data.LevelUp++;
		}
		Dictionary<string, string> dict = new Dictionary<string, string>();
		// Buckets the run's spark count from ScoreManager, not data.Sparks, e.g. unit 100 and 250
		// sparks gives "200-299".
		dict.Add(RunData.SparksLabel, ParseRange(data.SparksUnit, ScoreManager.Instance.Sparks));
		dict.Add(RunData.DistanceLabel, ParseRange(data.DistanceUnit, (int)ScoreManager.Instance.Distance));
		// scoreForScreen is the score before it is turned into experience, and it is set only when
		// a run finishes.
		dict.Add(RunData.ScoreLabel, ParseRange(data.ScoreUnit, ScoreManager.scoreForScreen));
		dict.Add(RunData.DeathCauseLabel, data.DeathCause);
		dict.Add(RunData.LevelUpLabel, data.LevelUp.ToString());
		LocalyticsManager.SendEvent(GamePlaySummaryTag, dict);

		Player.lastDeath = DeathType.Unknown;
		// Matches exact runtime types, so a subclass of HatData does not match; if two equipped
		// items share a type, the last one wins.
		foreach (ItemData item in InventoryManager.Instance.Equiped)
		{
			if (item.GetType() == typeof(HatData))
			{
				data.HatType = item.itemName;
			}
			else if (item.GetType() == typeof(ProjectileData))
			{
				data.ProjectileType = item.itemName;
			}
			else if (item.GetType() == typeof(SkillData))
			{
				data.SkillType = item.itemName;
			}
			else if (item.GetType() == typeof(JumpData))
			{
				data.DoubleJumpType = item.itemName;
			}
		}
		// The same dictionary is emptied and refilled for the second event.
		dict.Clear();
		dict.Add(RunData.SkillTypeLabel, string.IsNullOrEmpty(data.SkillType) ? "None" : data.SkillType);
		dict.Add(RunData.ProjectileTypeLabel, string.IsNullOrEmpty(data.ProjectileType) ? "None" : data.ProjectileType);
		dict.Add(RunData.DoubleJumpTypeLabel, string.IsNullOrEmpty(data.DoubleJumpType) ? "None" : data.DoubleJumpType);
		dict.Add(RunData.HatTypeLabel, string.IsNullOrEmpty(data.HatType) ? "None" : data.HatType);
		// AbilityType is not filled in by the loop above, so it reports "None" unless other code
		// sets it.
		dict.Add(RunData.AbilityTypeLabel, string.IsNullOrEmpty(data.AbilityType) ? "None" : data.AbilityType);
		dict.Add("Gameplay-Boosters-Extralife", ExtraLifeBooster.extraLifeUsed ? "Yes" : "No");
		dict.Add("Gameplay-Boosters-Headstart", HeadStartSkill.headStartUsed ? "Yes" : "No");
		dict.Add("Gameplay-Boosters-Powermode", IngameHudScreen.powerModeUsed.ToString());
		LocalyticsManager.SendEvent(GamePlayTag, dict);

		// These static flags are reset after reporting so the next run's event starts at "No" and
		// 0.
		ExtraLifeBooster.extraLifeUsed = false;
		IngameHudScreen.powerModeUsed = 0;
		HeadStartSkill.headStartUsed = false;
		// These checks only write debug logs and send nothing.
		if (PlayerLevelManager.Instance.abilities.Has(PlayerAbility.Dash))
		{
			UDebug.Log("Dash available");
		}
		if (PlayerLevelManager.Instance.abilities.Has(PlayerAbility.Hop))
		{
			UDebug.Log("Double Jump available");
		}
		if (PlayerLevelManager.Instance.abilities.Has(PlayerAbility.Slam))
		{
			UDebug.Log("Slam available");
		}
		foreach (ItemData item in InventoryManager.Instance.Equiped)
		{
			if (item.GetType() == typeof(HatData))
			{
				UDebug.Log("Hat used: " + item.itemName);
			}
			else if (item.GetType() == typeof(ProjectileData))
			{
				UDebug.Log("Projectile used: " + item.itemName);
			}
			else if (item.GetType() == typeof(SkillData))
			{
				UDebug.Log("Skill used: " + item.itemName);
			}
			else if (item.GetType() == typeof(BoosterData))
			{
				UDebug.Log("Booster used: " + item.itemName);
			}
			else if (item.GetType() == typeof(JumpData))
			{
				UDebug.Log("Double jump used: " + item.itemName);
			}
		}
		// Pattern and track lists hold only the lines added since the last send.
		patternOrder.Clear();
		trackOrder.Clear();
		// ClearData zeroes the per-run counters but keeps the units and LevelUp.
		ClearData();
	}

	public void addLineToPatternOrder(string text)
	{
		patternOrder.Add(text);
	}

	public void addLineToTrackOrder(string text)
	{
		trackOrder.Add(text);
	}

	public void ClearData()
	{
		data.Energy = 0;
		data.LevelRestart = 0;
		data.DeathCause = string.Empty;
		data.Sparks = 0;
		data.Powermode = 0;
		data.Score = 0;
		data.Distance = 0;
		data.SkillType = string.Empty;
		data.ProjectileType = string.Empty;
		data.DoubleJumpType = string.Empty;
		data.HatType = string.Empty;
		data.AbilityType = string.Empty;
	}

	public void SendDeath(DeathType death)
	{
		// convert to string
		data.DeathCause = death.ToString();
	}

	/// <summary>
	/// Integer division floors positive values to a multiple of unit, e.g. unit 1000 and 2345 gives
	/// "2000-2999"; a unit of zero throws DivideByZeroException.
	/// </summary>
	public string ParseRange(int unit, int value)
	{
		value /= unit;
		string range = string.Empty + (value * unit) + "-" + ((value + 1) * unit - 1);
		return range;
	}

	/// <summary>
	/// Receives StatsManager's lifetime power-time string, which is captured at run start and at a
	/// finished run.
	/// </summary>
	public void setStartPowerTime(string value)
	{
		startPowerTime = value;
	}

	public void setStopPowerTime(string value)
	{
		stopPowerTime = value;
	}

	public void AddEnergyValue(int value)
	{
		data.Energy += value;
	}

	public void AddSpark()
	{
		data.Sparks++;
	}

	public void AddPowerMode()
	{
		data.Powermode++;
	}

	/// <summary>
	/// Fed by StatsManager.NewScore and NewDistance; ClearData zeroes these sums after every send.
	/// </summary>
	public void AddScoreValue(int value)
	{
		data.Score += value;
	}

	public void AddDistanceValue(int value)
	{
		data.Distance += value;
	}
}
