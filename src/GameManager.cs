/*
 * The game's switches and the start and stop of a run. Pause also pauses time (TimeManager);
 * Tutorial is kept in PlayerPrefs and is true until the tutorial is completed. StartRun starts the
 * level generator if it is not already running (the Preloader starts it with the world), then
 * raises RunStarted; StopRun raises RunStopped, with isFinish true when the run ended in a score.
 */
using UnityEngine;

[AdvancedInspector]
public class GameManager : Manager<GameManager>
{
	const string TUTORIAL_DONE = "TutorialDone";

	public static event GenericEventHandler RunStarted;
	public static event BoolEventHandler RunStopped;

	[Inspect]
	public bool control = true;
	[Inspect]
	public bool invincible;
	[Inspect]
	public bool destruction;
	[Inspect]
	public bool infiniteRevive;

	bool pause;

	public bool ShowLockerOnLoad { get; set; }

	public ScanInfo ScanInfo { get; private set; }

	[Inspect]
	public bool Pause
	{
		get { return pause; }
		set
		{
			pause = value;
			TimeManager.Pause = value;
		}
	}

	[Inspect]
	public bool Tutorial
	{
		get { return PlayerPrefs.GetInt(TUTORIAL_DONE) == 0; }
		set { PlayerPrefs.SetInt(TUTORIAL_DONE, value ? 0 : 1); }
	}

	public void SetScanInfo(string code, bool hasGift)
	{
		ScanInfo = new ScanInfo();
		ScanInfo.hasGift = hasGift;
	}

	public static void StartRun()
	{
		if (!Manager<LevelGeneratorManager>.Instance.Running)
			Manager<LevelGeneratorManager>.Instance.StartGenerator();

		if (RunStarted != null)
			RunStarted();
	}

	public static void StopRun(bool isFinish = false)
	{
		if (RunStopped != null)
			RunStopped(Instance, isFinish);
	}
}
