/*
 * Runs the end-of-run score screen. OnInit stops the run, sends the run's sparks, energy,
 * distance, level and score figures to the Scaleform movie, and registers for per-frame updates.
 * AnimateScore starts the WaitForAnimation coroutine, which waits until AskForCoreAnimation,
 * MakeAllUpdate or AnimateCore sets scoreAnimationStarted. It then plays the core fill, plays the
 * non-core animation, or does nothing. Home, locker and retry reset the Preloader and finish in a
 * handler that unsubscribes itself when loading completes. Dispose undoes the UpdateManager
 * registration made in OnInit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Scaleform;
using Com.Torrotor.Achievement;
using P31RestKit;

public class ScoreScreen : BSFScreen, IUpdatable
{
	private static ScoreScreen instance;

	/// <summary>
	/// Upper distance bounds for the title texts: index i selects the key "title" + i in
	/// UI_ScoreScreen (see GetTitle).
	/// </summary>
	private float[] distanceCongrats = { 200, 500, 1000, 2000, 3000, 5000, 7500, 10000, 12500, 15000, 20000 };
	private bool maxLevelOnEnd;
	/// <summary>
	/// Read in OnInit before GameManager.StopRun, while maxLevelOnEnd is read after it; throughout
	/// this class, level 25 or above counts as max level.
	/// </summary>
	private bool maxLevelOnStart;
	/// <summary>
	/// Gate that WaitForAnimation polls every frame; Dispose resets it to false.
	/// </summary>
	private bool scoreAnimationStarted = false;
	private bool scoreBoosterShown = false;
	/// <summary>
	/// Set by MakeAllUpdate. When true, the next WaitForAnimation pass skips AnimateCore once and
	/// clears the flag.
	/// </summary>
	private bool preCoreSkip = false;
	
	private int scoreBoosterNumber = 0;
	/// <summary>
	/// Last score passed to AnimateScore. Zero makes AnimateCore fill the core to the current
	/// percentage; any other value fills it to 100.
	/// </summary>
	private int scoreToIncrement = 0;

	/// <summary>
	/// Seconds left on the score booster offer; Update counts it down every frame.
	/// </summary>
	private float scoreTimer;

	private ItemData scoreBooster;

	public ScoreScreen()
	{
		instance = this;
	}

	#region event

	#endregion
	#region enum

	#endregion
	#region delegation

	#endregion

	#region not controllers

	#endregion

	#region properties
	public static ScoreScreen Instance
	{
		get { return ScoreScreen.instance; }
	}
	#endregion

	#region abstract methods

	#endregion
	#region builtin methods
	#endregion builtin methods
	#region override methods

	public override void OnInit(Value _movie, int _instanceId)
	{
		//if the player had maxlevel when getting to this page or when he reaches max level he will not have the gauge anim
		maxLevelOnStart = Manager<PlayerLevelManager>.Instance.PlayerLevel >= 25;
		//if he reached max level during this run he will not do the anim until the score is added
		Manager<PlayerLevelManager>.Instance.WillReachMaxLevel = Manager<PlayerLevelManager>.Instance.PlayerLevel < 25;

		base.OnInit(_movie, _instanceId);

		Manager<UpdateManager>.Instance.Register(this);

		UIScreenDefinition.PLAYER_LEVEL_UP.ShowPrompt();

		scoreBooster = BoosterBase.data;
		scoreBoosterNumber = scoreBooster.currentState.quantity;
	
		// Runs after the booster count is read and before the level is read again for
		// maxLevelOnEnd, so that flag reflects any level change StopRun makes.
		GameManager.StopRun(true);

		string title = GetTitle(Manager<ScoreManager>.Instance.Distance);
		maxLevelOnEnd = Manager<PlayerLevelManager>.Instance.PlayerLevel >= 25;
		// Sparks and batteries are each sent twice: as the amount before the run (total minus run
		// gain) and as the run gain. Levels are sent plus one, so a stored level 0 arrives as 1.
		this.movie.InvokeOneWay("SetScoreData",
				title,
				Manager<UserManager>.Instance.Sparks - Manager<ScoreManager>.Instance.Sparks,
				Manager<ScoreManager>.Instance.Sparks,
				Manager<UserManager>.Instance.BatteriesInGame - Manager<ScoreManager>.Instance.Energy,
				Manager<ScoreManager>.Instance.Energy,
				Manager<ScoreManager>.Instance.Distance,
				Manager<PlayerLevelManager>.Instance.LastLevel + 1,
				Manager<PlayerLevelManager>.Instance.PlayerLevel + 1,
				ScoreManager.scoreForScreen,
				scoreBoosterNumber,
				Manager<PlayerLevelManager>.Instance.PercentageToNextLevel,
				maxLevelOnStart,
				maxLevelOnEnd);

		if (IngameHudScreen.Instance != null)
		{
			IngameHudScreen.Instance.Close();
		}

		Manager<RunAnalyticsManager>.Instance.SendData();
		
		// The locker pulse keeps showing until OnLockerClick stores 1 under ShowLockerPulse; a
		// missing key reads as 0.
		if (PlayerPrefs.GetInt("ShowLockerPulse") == 0 && Manager<UserManager>.Instance.Sparks > 200)
		{
			this.movie.InvokeOneWay("showPulseLocker");
		}
	}

	public override void Dispose()
	{
		scoreAnimationStarted = false;
		AudioManager.Stop("MenuScoreScreenCounting");
		Manager<UpdateManager>.Instance.Unregister(this);
		// Closes the level-up prompt that OnInit showed.
		PlayerLevelUpScreen.Instance.Close();
		base.Dispose();
	}

	#endregion

	#region public methods

	public void AnimateCore()
	{
		//si le level du player n'est pas maxLevel ou si il va le reach avec cette partie
		if (Manager<PlayerLevelManager>.Instance.PlayerLevel < 25 || Manager<PlayerLevelManager>.Instance.WillReachMaxLevel)
		{
			//on met filew à false, il ne pourra être sur le coup d'après que si il a reach maxlevel sur la derniere partie
			Manager<PlayerLevelManager>.Instance.WillReachMaxLevel = false;
			scoreAnimationStarted = true;

			if(scoreToIncrement == 0)
			{
				// The value is scaled by 100 and truncated, so 0.456 becomes 45.
				int percentage = (int)(Manager<PlayerLevelManager>.Instance.PercentageToNextLevel * 100);
				this.movie.InvokeOneWay("animateCore", percentage, true, Manager<PlayerLevelManager>.Instance.PlayerLevel);
				AudioManager.Play("MenuScoreScreenCounting");
			}
			else
			{
				// A non-zero score fills the core to 100 and passes false where the zero-score
				// path passes true.
				this.movie.InvokeOneWay("animateCore", 100, false, Manager<PlayerLevelManager>.Instance.PlayerLevel);
				AudioManager.Play("MenuScoreScreenCounting");
			}			
		}
		else
		{
			this.movie.InvokeOneWay("animateNonCore");
		}
	}

	public void AnimateScore(int score)
	{
		//si premiere fois qu'on finit la game
		if (Manager<ScoreManager>.Instance.firstFinish)
		{
			Manager<ScoreManager>.Instance.firstFinish = false;

			//si au debut il etait pas maxlevel
			if (!maxLevelOnStart)
			{
				// Only on the first finish: the core starts at the fill of the initial experience
				// at the initial level, and firstFinish is already cleared so later calls skip
				// this block.
				this.movie.InvokeOneWay("spawnCore", Manager<PlayerLevelManager>.Instance.PercentageAtLevel(Manager<PlayerLevelManager>.Instance.InitialExperience, Manager<PlayerLevelManager>.Instance.InitialLevel));
			}
			//si il etait maxlevel on remplit direct a 0 mais au milieu du conteneur(visuel seulement)
			else
			{	
				this.movie.InvokeOneWay("spawnCore", 0);
			}
		}
		scoreToIncrement = score;
		// Each call starts another WaitForAnimation coroutine, and all of them wait on the same
		// scoreAnimationStarted flag.
		Universe.Instance.StartCoroutine(WaitForAnimation());
	}

	public void AskForCoreAnimation()
	{
		scoreAnimationStarted = true;
	}

	public void AskForPreCoreAnimation()
	{
		this.movie.InvokeOneWay("PreCoreAnimation", Manager<PlayerLevelManager>.Instance.PlayerLevel >= 25);
	}

	public string GetTitle(float _distance)
	{
		// Returns the first bound the distance does not exceed: 750 stops at 1000 (index 2) and
		// gives "title2"; exactly 200 gives "title0".
		for (int i = 0; i < distanceCongrats.Length; i++)
		{
			float currentDistnace = distanceCongrats[i];
			if (_distance <= currentDistnace)
			{
				return LocalizationManager.GetText("UI_ScoreScreen", "title" + i.ToString());
			}
		}
		// Distances above 20000 use the last key, "title10".
		return LocalizationManager.GetText("UI_ScoreScreen", "title" + (distanceCongrats.Length - 1).ToString());
	}

	public void OnHomeClick()
	{
		// Reseted removes itself from Preloader.OnLoaded, so this subscription fires only once.
		Preloader.OnLoaded += new GenericEventHandler(Reseted);
		Manager<Preloader>.Instance.Reset(); 
		AudioManager.Play("MenuBack");
		UIScreenDefinition.LOADING.ShowWaiter();
	}

	/// <summary>
	/// Called on locker click.
	/// </summary>
	public void OnLockerClick()
	{
		// Set before the reset, so the flag is in place when loading finishes and OpenLocker shows
		// home.
		Manager<GameManager>.Instance.ShowLockerOnLoad = true;
		Preloader.OnLoaded += new GenericEventHandler(OpenLocker);
		Manager<Preloader>.Instance.Reset();
		AudioManager.Play("MenuBack");
		UIScreenDefinition.LOADING.ShowWaiter();
		if (PlayerPrefs.GetInt("ShowLockerPulse") == 0)
		{
			this.movie.InvokeOneWay("hidePulseLocker");
			PlayerPrefs.SetInt("ShowLockerPulse", 1);
		}

	}

	public void OnRetry()
	{
		Preloader.OnLoaded += new GenericEventHandler(Restarted);
		// Passes true where the home path calls Reset() with no argument; Restarted then respawns
		// the player instead of showing home.
		Manager<Preloader>.Instance.Reset(true);
		AudioManager.Play("MenuForward");
		UIScreenDefinition.LOADING.ShowWaiter();
	}

	private void OpenLocker()
	{
		Preloader.OnLoaded -= OpenLocker;
		UIScreenDefinition.HOME.ShowView();
		this.Close();
	}

	public void LevelUp()
	{
		if (Manager<PlayerLevelManager>.Instance.HaveLevelUp)
		{
			AudioManager.Stop("MenuScoreScreenCounting");
			AudioManager.Play("MenuRewardPop");
			// Same level-up path as MakeAllUpdate, but it neither refreshes sparks and batteries
			// nor shows the button.
			PlayerLevelUpScreen.Instance.SetLevelUpData(Manager<PlayerLevelManager>.Instance.CurrentLevelReward.reward, Manager<PlayerLevelManager>.Instance.CurrentLevelReward.unlockAbility);
		}
	}

	public void MakeAllUpdate(bool coreHasSpawned)
	{
		// Records whether the core already spawned, so the pending WaitForAnimation skips its own
		// AnimateCore.
		preCoreSkip = coreHasSpawned;
		int percentage = (int)(Manager<PlayerLevelManager>.Instance.PercentageToNextLevel * 100);
		if (!maxLevelOnEnd)
		{
			// Runs only when the player is not at max level after the run; otherwise no core is
			// set and scoreAnimationStarted is left as it was.
			this.movie.InvokeOneWay("setCore", percentage, Manager<PlayerLevelManager>.Instance.PlayerLevel);
			scoreAnimationStarted = true;
		}

		if (Manager<PlayerLevelManager>.Instance.HaveLevelUp)
		{
			AudioManager.Stop("MenuScoreScreenCounting");
			AudioManager.Play("MenuRewardPop");
			PlayerLevelUpScreen.Instance.SetLevelUpData(Manager<PlayerLevelManager>.Instance.CurrentLevelReward.reward, Manager<PlayerLevelManager>.Instance.CurrentLevelReward.unlockAbility);
			// After a level-up the totals are refreshed, and only the path without a level-up
			// shows the button here.
			this.movie.InvokeOneWay("refreshData", Manager<UserManager>.Instance.Sparks, Manager<UserManager>.Instance.BatteriesInGame);
		}
		else
		{
			this.movie.InvokeOneWay("showbutton");
		}
	}

	public void Refresh()
	{
		this.movie.InvokeOneWay("refreshData", Manager<UserManager>.Instance.Sparks, Manager<UserManager>.Instance.BatteriesInGame);
	}

	private void Reseted()
	{
		UIScreenDefinition.HOME.ShowView();
		UIScreenDefinition.HUD.ShowPrompt();
		Preloader.OnLoaded -= Reseted;
		this.Close();
	}

	private void Restarted()
	{
		Preloader.OnLoaded -= Restarted;
		BSFManager.Instance.CloseAllView();
		// WaitForPlayer waits frame by frame until Player.Instance and its Machine exist.
		Universe.Instance.StartCoroutine(WaitForPlayer());
	}

	public void ShowButton()
	{
		this.movie.InvokeOneWay("showbutton");
	}

	public void ShowScoreBooster()
	{
		scoreBoosterShown = true;
		//attente du score
		scoreTimer = 10;
		this.movie.InvokeOneWay("showScore", scoreTimer);
	}

	public void StartGame()
	{
		MenuCamera.Instance.Run();
		Preloader.OnLoaded -= StartGame;
		this.Close();
	}

	public void StatsButtonClicked()
	{
		UIScreenDefinition.STATS.ShowPrompt("SCORE_SCREEN");
		AudioManager.Play("MenuForward");
	}

	public void StopSoundCore()
	{
		AudioManager.Stop("MenuScoreScreenCounting");
		AudioManager.Play("MenuScoreFinishedCounting");
	}

	public void Update()
	{
		// Decreases every frame, even while no offer is shown; ShowScoreBooster resets it to 10.
		scoreTimer -= Time.deltaTime;
		if (scoreBoosterShown)
		{
			//le temps est fini
			if (scoreTimer < 0)
			{
				scoreBoosterShown = false;
				this.movie.InvokeOneWay("hideScore");
			}
			// Also sent on the frame the timer runs out, so the movie gets one negative value
			// right after hideScore.
			this.movie.InvokeOneWay("updateScoreTimer", scoreTimer);
		}
	}

	public void UseScoreBooster()
	{
		this.movie.InvokeOneWay("hideScore");
		scoreBoosterShown = false;
		// Grants half the screen score as experience, at least 1: 7 gives 3, and 1 gives 0, which
		// becomes 1.
		int valueToIncrement = ScoreManager.scoreForScreen / 2;
		valueToIncrement = valueToIncrement > 0 ? valueToIncrement : 1;
		Manager<PlayerLevelManager>.Instance.AddExperience(valueToIncrement);
		// Passing 0 leaves scoreToIncrement at zero, so AnimateCore fills the core to the new
		// current percentage.
		this.AnimateScore(0);
		// Uses up one booster and saves the inventory right away.
		scoreBooster.currentState.quantity--;
		Manager<InventoryManager>.Instance.SaveStates();
	}

	#endregion

	#region private methods
	IEnumerator WaitForPlayer()
	{
		while (Player.Instance == null || Player.Instance.Machine == null)
		{
			yield return null;
		}
		// The respawn state is set before StartRun and before the in-game HUD is shown.
		Player.Instance.Machine.SwitchState(new PlayerRespawnState(Player.Instance.Machine, Player.Instance));
		GameManager.StartRun();
		UIScreenDefinition.INGAME_HUD.ShowPrompt();
	}

	#endregion

	#region coroutine methods


	public IEnumerator WaitForAnimation()
	{
		while (scoreAnimationStarted == false)
		{
			yield return null;
		}
		//if it will reach maxlevel at the end or if he was already maxLevel
		if (Manager<PlayerLevelManager>.Instance.PlayerLevel >= 25 && !Manager<PlayerLevelManager>.Instance.WillReachMaxLevel)
		{
			this.movie.InvokeOneWay("animateNonCore");
		}
		//if preCore was not skiped
		else if (!preCoreSkip)
		{
			this.AnimateCore();
		}
		else
		{
			preCoreSkip = false;
		}
	}
	#endregion

}
