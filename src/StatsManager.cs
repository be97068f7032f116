/*
 * Keeps lifetime play statistics in a serializable StatData stored in the active profile under the
 * "STATS" key. Event methods called by gameplay code bump counters; some also forward values to
 * RunAnalyticsManager. Time totals are stored as TimeSpan strings. StartRun parses them into
 * TimeSpan fields, Update adds frame time while the player is running and alive, and FinishRun
 * writes them back only for a finished run before saving half a second later. Loading a profile
 * replaces the data and sets player experience from the lifetime score, and FormatTime renders
 * times with localized singular or plural unit labels.
 */
using System;
using UnityEngine;

/**
 * Count game activity and keep difference data common.
 */
[AdvancedInspector]
public class StatsManager : Manager<StatsManager>
{
	[Expandable]
	[Serializable]
	public class StatData
	{
		[Inspect]
		public int bestScore;
		[Inspect]
		public int bestDistance;
		[Inspect]
		public int totalScore;
		[Inspect]
		public int totalDistance;
		[Inspect]
		public int jump;
		[ReadOnly, Inspect]
		public int[] hop;
		[Inspect]
		public int slam;
		[Inspect]
		public int dash;
		[Inspect]
		public int shoot;
		[Inspect]
		public int shootBasket;
		[Inspect]
		public int shootFoot;
		[Inspect]
		public int shootSoccer;
		[Inspect]
		public int shootFrisbee;
		[Inspect]
		public int shootScored;
		[Inspect]
		public int upsideDown;
		[Inspect]
		public int superAction;
		[Inspect]
		public int comet;
		[Inspect]
		public int boost;
		[Inspect]
		public int hatOff;
		[Inspect]
		public int stumble;
		[Inspect]
		public int crashed;
		[Inspect]
		public int shocked;
		[Inspect]
		public int exploded;
		[Inspect]
		public int drowned;
		[Inspect]
		public int flattened;
		[Inspect]
		public int falled;
		[Inspect]
		public int death;
		[Inspect]
		public int resurrect;
		[Inspect]
		public int gameOver;
		[Inspect]
		public int spark;
		[Inspect]
		public int sparkCreated;
		[Inspect]
		public int sparkSpent;
		[Inspect]
		public int energy;
		[Inspect]
		public int energyScanned;
		[Inspect]
		public int poweredUp;
		[Inspect]
		public int crate;
		[Inspect]
		public int concrete;
		[Inspect]
		public int extraLife;
		[Inspect]
		public int headStart;
		[Inspect]
		public int scoreBoost;
		[Inspect]
		public int energyCell;
		[Inspect]
		public string playTime;
		[Inspect]
		public string groundTime;
		[Inspect]
		public string airTime;
		[Inspect]
		public string powerTime;
		[Inspect]
		public string upsideDownTime;
		[Inspect]
		public int day;
		[Inspect]
		public int dayRow;
		[Inspect]
		public int maxDayRow;
		[Inspect]
		public int chestOpened;
		[Inspect]
		public int scan;
		[Inspect]
		public int scanBand;
		[Inspect]
		public int scanFoot;
		[Inspect]
		public int scanBasket;
		[Inspect]
		public int scanSoccer;
		[Inspect]
		public int scanCombo;
		[Inspect]
		public int scanCurrentCombo;
		[Inspect]
		public int scanMaxCombo;

		public StatData()
		{
			hop = new int[Enum.GetValues(typeof(HopType)).Length];
			// A zero TimeSpan gives "00:00:00", so parsing succeeds on a fresh profile.
			playTime = new TimeSpan().ToString();
			groundTime = new TimeSpan().ToString();
			airTime = new TimeSpan().ToString();
			powerTime = new TimeSpan().ToString();
			upsideDownTime = new TimeSpan().ToString();
		}
	}

	/// <summary>
	/// Save writes under the literal "STATS", which must stay equal to this key for loading to find
	/// it.
	/// </summary>
	private const string PROFILE_KEY = "STATS";

	[Inspect]
	public LeaderboardDescription bestDistanceBoard;
	[Inspect]
	public LeaderboardDescription bestScoreBoard;

	[ReadOnly, Inspect, DisplayAsParent]
	private StatData data = new StatData();

	/// <summary>
	/// Unit labels; FormatTime casts them to string and uses the singular form when a component
	/// equals exactly 1.
	/// </summary>
	[Inspect]
	public TextID day = new TextID();

	[Inspect]
	public TextID hour = new TextID();

	[Inspect]
	public TextID minute = new TextID();

	[Inspect]
	public TextID second = new TextID();

	[Inspect]
	public TextID days = new TextID();

	[Inspect]
	public TextID hours = new TextID();

	[Inspect]
	public TextID minutes = new TextID();

	[Inspect]
	public TextID seconds = new TextID();

	/// <summary>
	/// Edge flag so upsideDown counts each flip once, not once per frame.
	/// </summary>
	private bool playerUp = true;
	private FormattedStatData formattedData = new FormattedStatData();
	/// <summary>
	/// Running totals for the current run; they are written to data only by FinishRun.
	/// </summary>
	private TimeSpan playTime;
	private TimeSpan airTime;
	private TimeSpan groundTime;
	private TimeSpan powerTime;
	private TimeSpan upsideDownTime;

	public int BestScore
	{
		get { return data.bestScore; }
	}

	public int BestDistance
	{
		get { return data.bestDistance; }
	}

	public int TotalScore
	{
		get { return data.totalScore; }
	}

	public int TotalDistance
	{
		get { return data.totalDistance; }
	}

	public int Jump
	{
		get { return data.jump; }
	}

	public int[] Hop
	{
		get { return data.hop; }
	}

	public int Slam
	{
		get { return data.slam; }
	}

	public int Dash
	{
		get { return data.dash; }
	}

	public int Shoot
	{
		get { return data.shoot; }
	}

	public int ShootBasket
	{
		get { return data.shootBasket; }
	}

	public int ShootFoot
	{
		get { return data.shootFoot; }
	}

	public int ShootSoccer
	{
		get { return data.shootSoccer; }
	}

	public int ShootFrisbee
	{
		get { return data.shootFrisbee; }
	}

	public int ShootScored
	{
		get { return data.shootScored; }
	}

	public int UpsideDown
	{
		get { return data.upsideDown; }
	}

	public int SuperAction
	{
		get { return data.superAction; }
	}

	public int Comet
	{
		get { return data.comet; }
	}

	public int Boost
	{
		get { return data.boost; }
	}

	public int HatOffQty
	{
		get { return data.hatOff; }
	}

	public int Stumble
	{
		get { return data.stumble; }
	}

	public int Crashed
	{
		get { return data.crashed; }
	}

	public int Shocked
	{
		get { return data.shocked; }
	}

	public int Exploded
	{
		get { return data.exploded; }
	}

	public int Drowned
	{
		get { return data.drowned; }
	}

	public int Flattened
	{
		get { return data.flattened; }
	}

	public int Falled
	{
		get { return data.falled; }
	}

	public int Death
	{
		get { return data.death; }
	}

	public int Resurrect
	{
		get { return data.resurrect; }
	}

	public int GameOver
	{
		get { return data.gameOver; }
	}

	public int Spark
	{
		get { return data.spark; }
	}

	public int SparkCreated
	{
		get { return data.sparkCreated; }
	}

	public int SparkSpent
	{
		get { return data.sparkSpent; }
	}

	public int Energy
	{
		get { return data.energy; }
	}

	public int EnergyScanned
	{
		get { return data.energyScanned; }
	}

	public int PowerUp
	{
		get { return data.poweredUp; }
	}

	public int Crate
	{
		get { return data.crate; }
	}

	public int Concrete
	{
		get { return data.concrete; }
	}

	public int ExtraLife
	{
		get { return data.extraLife; }
	}

	public int HeadStart
	{
		get { return data.headStart; }
	}

	public int ScoreBoost
	{
		get { return data.scoreBoost; }
	}

	public int EnergyCell
	{
		get { return data.energyCell; }
	}

	public double PlayTime
	{
		// Returns the value saved at the last finished run, so it does not include time from a run
		// in progress.
		get { return TimeSpan.Parse(data.playTime).TotalSeconds; }
	}

	public double GroundTime
	{
		get { return TimeSpan.Parse(data.groundTime).TotalSeconds; }
	}

	public double AirTime
	{
		get { return TimeSpan.Parse(data.airTime).TotalSeconds; }
	}

	public double PowerTime
	{
		get { return TimeSpan.Parse(data.powerTime).TotalSeconds; }
	}

	public double UpsideDownTime
	{
		get { return TimeSpan.Parse(data.upsideDownTime).TotalSeconds; }
	}

	public string PlayTimeFormated
	{
		get { return FormatTime(TimeSpan.Parse(data.playTime)); }
	}

	public string GroundTimeFormated
	{
		get { return FormatTime(TimeSpan.Parse(data.groundTime)); }
	}

	public string AirTimeFormated
	{
		get { return FormatTime(TimeSpan.Parse(data.airTime)); }
	}

	public string PowerTimeFormated
	{
		get { return FormatTime(TimeSpan.Parse(data.powerTime)); }
	}

	public string UpsideDownTimeFormated
	{
		get { return FormatTime(TimeSpan.Parse(data.upsideDownTime)); }
	}

	public int Day
	{
		get { return data.day; }
	}

	public int DayRow
	{
		get { return data.dayRow; }
	}

	public int MaxDayRow
	{
		get { return data.maxDayRow; }
	}

	public int ChestOpened
	{
		get { return data.chestOpened; }
	}

	public int Scan
	{
		get { return data.scan; }
	}

	public int ScanBand
	{
		get { return data.scanBand; }
	}

	public int ScanFoot
	{
		get { return data.scanFoot; }
	}

	public int ScanBasket
	{
		get { return data.scanBasket; }
	}

	public int ScanSoccer
	{
		get { return data.scanSoccer; }
	}

	public int ScanCombo
	{
		get { return data.scanCombo; }
	}

	public int ScanCurrentCombo
	{
		get { return data.scanCurrentCombo; }
	}

	public int ScanMaxCombo
	{
		get { return data.scanMaxCombo; }
	}

	public FormattedStatData FormattedData
	{
		get { return formattedData; }
	}

	private void Awake()
	{
		// Subscribed in Awake so the profile-load event is handled even if it fires before Start.
		Preference.OnProfileLoaded += new GenericEventHandler(ProfileLoaded);
	}

	private void Start()
	{
		GameManager.RunStarted += new GenericEventHandler(StartRun);
		GameManager.RunStopped += new BoolEventHandler(FinishRun);
	}

	private void Update()
	{
		if (Player.Instance == null || !Player.Instance.Running || !Player.Instance.Alive)
		{
			return;
		}
		// Frame time is truncated to whole milliseconds, e.g. 0.0166 s adds 16 ms, so fractions
		// are dropped every frame.
		TimeSpan timeSpan = new TimeSpan(0, 0, 0, 0, (int)(Time.deltaTime * 1000));
		playTime += timeSpan;
		// Air, ground and power are checked separately, so one frame can count toward several
		// totals.
		if (Player.Instance.Machine.IsInState(typeof(PlayerAirState)))
		{
			airTime += timeSpan;
		}
		if (Player.Instance.Machine.IsInState(typeof(PlayerGroundState)))
		{
			groundTime += timeSpan;
		}
		if (Player.Instance.Powered)
		{
			powerTime += timeSpan;
		}
		Vector3 up = Player.Instance.transform.up;
		// Counts as upside down when the player's up vector is within 15 degrees of world down.
		if (Vector3.Angle(up, Vector3.down) < 15f)
		{
			upsideDownTime += timeSpan;
			if (playerUp)
			{
				playerUp = false;
				data.upsideDown++;
			}
		}
		else
		{
			playerUp = true;
		}
	}

	private void StartRun()
	{
		RunAnalyticsManager.Instance.setStartPowerTime(data.powerTime);
		// Reloading from the saved strings discards time from a run that stopped without
		// finishing, because FinishRun only writes back finished runs.
		playTime = TimeSpan.Parse(data.playTime);
		airTime = TimeSpan.Parse(data.airTime);
		groundTime = TimeSpan.Parse(data.groundTime);
		powerTime = TimeSpan.Parse(data.powerTime);
		upsideDownTime = TimeSpan.Parse(data.upsideDownTime);
	}

	private void FinishRun(object sender, bool isFinish)
	{
		if (isFinish)
		{
			RunAnalyticsManager.Instance.setStopPowerTime(powerTime.ToString());
			data.gameOver++;
			data.playTime = playTime.ToString();
			data.airTime = airTime.ToString();
			data.groundTime = groundTime.ToString();
			data.powerTime = powerTime.ToString();
			data.upsideDownTime = upsideDownTime.ToString();
			// Invoke calls Save by name, so renaming Save stops saving without any error; because
			// the save is deferred, changes made by other RunStopped handlers in the same frame,
			// such as NewScore, are saved too.
			Invoke("Save", 0.5f);
		}
	}

	private string FormatTime(TimeSpan span)
	{
		string text = (string)(span.Days == 1 ? day : this.days);
		string text2 = (string)(span.Hours == 1 ? hour : hours);
		string text3 = (string)(span.Minutes == 1 ? minute : minutes);
		string text4 = (string)(span.Seconds == 1 ? second : seconds);
		// Starts at the largest nonzero unit and always shows every smaller unit, e.g. 1 hour, 0
		// minutes and 5 seconds gives "1 <hour>, 0 <minutes>, 5 <seconds>".
		if (span.Days > 0)
		{
			return span.Days.ToString() + " " + text + ", " + span.Hours.ToString() + " " + text2 + ", " + span.Minutes.ToString() + " " + text3 + ", " + span.Seconds.ToString() + " " + text4;
		}
		if (span.Hours > 0)
		{
			return span.Hours.ToString() + " " + text2 + ", " + span.Minutes.ToString() + " " + text3 + ", " + span.Seconds.ToString() + " " + text4;
		}
		if (span.Minutes > 0)
		{
			return span.Minutes.ToString() + " " + text3 + ", " + span.Seconds.ToString() + " " + text4;
		}

		return span.Seconds.ToString() + " " + text4;
	}

	public void NewDistance(int distance)
	{
		// The best value changes only on a strictly greater value; the lifetime total and the run
		// analytics always receive the distance.
		if (data.bestDistance < distance)
		{
			data.bestDistance = distance;
		}
		RunAnalyticsManager.Instance.AddDistanceValue(distance);
		data.totalDistance += distance;
	}

	public void NewScore(int score)
	{
		if (data.bestScore < score)
		{
			data.bestScore = score;
		}
		RunAnalyticsManager.Instance.AddScoreValue(score);
		data.totalScore += score;
	}

	public void Jumped()
	{
		data.jump++;
	}

	public void Hoped(HopType type)
	{
		// A HopType value outside the array throws IndexOutOfRangeException.
		data.hop[(int)type]++;
	}

	public void Slamed()
	{
		data.slam++;
	}

	public void OpenChest()
	{
		data.chestOpened++;
	}

	public void Dashed()
	{
		data.dash++;
	}

	public void Shot()
	{
		data.shoot++;
	}

	public void Cometed()
	{
		data.comet++;
	}

	public void Boosted()
	{
		data.boost++;
	}

	public void ShotScored()
	{
		// The scored total rises first, so a null or unlisted projectile type still counts toward
		// it.
		data.shootScored++;
		Type type = Player.Instance.BallBag.GetProjectileType();
		if (type == null)
		{
			return;
		}
		if (type == typeof(BasketBall))
		{
			data.shootBasket++;
		}
		else if (type == typeof(Football))
		{
			data.shootFoot++;
		}
		else if (type == typeof(SoccerBall))
		{
			data.shootSoccer++;
		}
		else if (type == typeof(Frisbee))
		{
			data.shootFrisbee++;
		}
	}

	public void SuperActioned()
	{
		// A super action also counts as a scored shot, which raises SportManager's time-attack
		// score.
		data.shootScored++;
		data.superAction++;
	}

	public void PoweredUp()
	{
		RunAnalyticsManager.Instance.AddPowerMode();
		data.poweredUp++;
	}

	public void HatOff()
	{
		data.hatOff++;
	}

	public void Stumbled()
	{
		data.stumble++;
	}

	public void Died(DeathType type)
	{
		// Death types without a case, such as Unknown, raise only the total; the cause is also
		// passed on for the run summary.
		data.death++;
		RunAnalyticsManager.Instance.SendDeath(type);
		switch (type)
		{
			case DeathType.Explosion:
				data.exploded++;
				break;
			case DeathType.Fall:
				data.falled++;
				break;
			case DeathType.Flattened:
				data.flattened++;
				break;
			case DeathType.Shocked:
				data.shocked++;
				break;
			case DeathType.Wall:
				data.crashed++;
				break;
			case DeathType.Water:
				data.drowned++;
				break;
		}
	}

	public void Resurrected()
	{
		data.resurrect++;
	}

	public void CollectSpark(int sparks)
	{
		// Analytics counts one pickup per call, while the lifetime count adds the full amount.
		RunAnalyticsManager.Instance.AddSpark();
		data.spark += sparks;
	}

	public void CreateSpark()
	{
		data.sparkCreated++;
	}

	public void SpendSpark(int sparks)
	{
		data.sparkSpent += sparks;
	}

	public int CurrentComboScan()
	{
		return data.scanCurrentCombo;
	}

	public void CollectEnergy(int energy)
	{
		data.energy += energy;
	}

	public void ScanEnergy(int scan, SyncType type)
	{
		data.energyScanned += scan;
		data.scan++;
		// Only Band has a per-type counter here; other sync types raise only the totals.
		switch (type)
		{
			case SyncType.Band:
				data.scanBand++;
				break;
		}
	}

	public void CrateExploded()
	{
		data.crate++;
	}

	public void ConcreteExploded()
	{
		data.concrete++;
	}

	public void ExtraLifeUsed()
	{
		data.extraLife++;
	}

	public void HeadStartUsed()
	{
		data.headStart++;
	}

	public void ScoreBoostUsed()
	{
		data.scoreBoost++;
	}

	public void EnergyCellUsed()
	{
		data.energyCell++;
	}

	public void DayLogged()
	{
		data.day++;
	}

	public void DayRowLogged()
	{
		data.dayRow++;
		// The maximum streak is kept when ResetDayRow zeroes the current streak.
		if (data.dayRow > data.maxDayRow)
		{
			data.maxDayRow = data.dayRow;
		}
	}

	public void ResetDayRow()
	{
		data.dayRow = 0;
	}

	public void ScanComboed()
	{
		data.scanCurrentCombo++;
		data.scanCombo++;
		// The current combo feeds the maximum; ResetScanCombo ends it without touching scanCombo
		// or the maximum.
		if (data.scanCurrentCombo > data.scanMaxCombo)
		{
			data.scanMaxCombo = data.scanCurrentCombo;
		}
	}

	public void ResetScanCombo()
	{
		data.scanCurrentCombo = 0;
	}

	private void ProfileLoaded()
	{
		Profile profile = Preference.ActiveProfile;
		if (profile == null)
		{
			return;
		}
		// A missing or null stored value falls back to fresh zeroed data.
		data = profile.GetValue<StatData>(PROFILE_KEY);
		if (data == null)
		{
			data = new StatData();
		}
		// Experience is derived from the lifetime total score.
		PlayerLevelManager.Instance.SetExperience(data.totalScore);
	}

	private void Save()
	{
		Profile profile = Preference.ActiveProfile;
		// Without an active profile nothing is saved and the counts stay in memory only.
		if (profile == null)
		{
			return;
		}
		Preference.ActiveProfile.SetValue("STATS", data);
	}

	private static void Report(bool result)
	{
	}
}
