/*
 * Queues rewards and shows them one at a time as 3D pop-ups. DisplayReward appends to DisplayList.
 * Each Update counts down the display timer, sends an expired pop-up back, marks a finished pop-up
 * as showing, and spawns the next queued reward when the state is Ready. SpawnReward grows the
 * prefab from StartPosition to FrontPosition with a ProgAnimation whose end sets Ready. The
 * OnAnimIn, OnShowing, OnAnimOut and OnReady events tell listeners of each stage. Battery rewards
 * carry their energies in the text with '?' separators and drive a BaterieProgressBar, and the
 * timer is held while the battery animates.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public partial struct RewardStruct
{
	public GameObject PrefabObject;
	public string Text;
	public string Title;
	public int Quantity;
	public RewardType type;
}

//Reward Screen
//Responsible for spawning on screen the last reward
//so we can show it to the player

[AdvancedInspector]
public class RewardScreen : MonoBehaviour
{
	[Inspect]
	public GameObject[] PossibleReward;
	[Inspect]
	public Transform StartPosition;
	[Inspect]
	public Transform FrontPosition;

	[Inspect]
	public float ShowRewardTime;
	[Inspect]
	public float ShowRewardTimeBattery;
	[Inspect]
	public float AnimationDamping = .5f;

	//Events
	public event RewardScreenOnReady OnReady;
	public event RewardScreenOnShowing OnShowing;
	public event RewardScreenOnAnimIn OnAnimIn;
	public event RewardScreenOnAnimOut OnAnimOut;

	//Instance
	static RewardScreen instance;

	//State of the reward screen
	private RewardScreenState state;

	public static RewardScreen Instance
	{
		get
		{
			return instance;
		}
	}

	/// <summary>
	/// First-in, first-out queue of rewards waiting to be shown.
	/// </summary>
	List<RewardStruct> DisplayList = new List<RewardStruct>();

	ProgAnimation CurrentRewardPopUp;

	//Unity Methods
	void Start()
	{
		instance = this;
	}

	bool isBattery;
	float startingEnergy;
	float remainingEnergy;
	int batteryNumber;
	float timer;
	void Update()
	{
		// The timer only runs while a pop-up exists, no battery animation is in progress and no
		// NewAbilityScreen is open.
		if(CurrentRewardPopUp && !isBattery && NewAbilityScreen.Instance == null)
			timer -= Time.deltaTime;

		PushRewardBack();
		// This must run before ResolvedisplayList: once the grow animation ends, SwitchToReady
		// sets Ready, and resetting it to Showing here keeps the next reward from spawning while
		// the current one is on display.
		switchToShowing();
		ResolvedisplayList();
	}


	//Switch Methods
	bool batteryInit = false;
	BaterieProgressBar instanceBaterie;
	private void switchToShowing()
	{
		// Runs on every frame while the pop-up is displayed, but batteryInit limits ChangeLiquid
		// to once per reward.
		if (timer > 0 && CurrentRewardPopUp && CurrentRewardPopUp.AnimationFinished)
		{
			if(isBattery && !batteryInit && instanceBaterie != null)
			{
				batteryInit = true;
				instanceBaterie.ChangeLiquid(batteryNumber, remainingEnergy);
			}

			state = RewardScreenState.Showing;

			if (OnShowing != null)
			{
				OnShowing();
			}
		}
	}

	private void SwitchToReady()
	{
		state = RewardScreenState.Ready;
		if (OnReady != null && DisplayList != null)
		{

			// Listeners receive how many rewards are still queued.
			OnReady(DisplayList.Count);
		}
	}
	
	//Core methods
	public void DisplayReward(GameObject reward, string text, string title, RewardType type)
	{
		RewardStruct tmpStruct = new RewardStruct();
		tmpStruct.PrefabObject = reward;
		tmpStruct.Text = text;
		tmpStruct.Title = title;
		tmpStruct.type = type;
		DisplayList.Add(tmpStruct);
	}

	public void ShowUIElement()
	{
		state = RewardScreenState.Showing2d;
		// MonoBehaviour.Invoke calls AfterShowingUIElement by name after 3 seconds, returning the
		// state to Ready.
		Invoke("AfterShowingUIElement",3.0f);

	}

	public void AfterShowingUIElement()
	{
		state = RewardScreenState.Ready;
	}

	private void ResolvedisplayList()
	{
		if (state == RewardScreenState.Ready && DisplayList.Count > 0)
		{
			SpawnReward(DisplayList[0].PrefabObject);
			// The entry is removed after SpawnReward, which still reads DisplayList[0] for its
			// text and title.
			DisplayList.RemoveAt(0);
		}
	}

	private void SpawnReward(GameObject visualObject)
	{
		state = RewardScreenState.AnimIn;
		if (OnAnimIn != null)
		{
			if(DisplayList[0].Text != string.Empty)
			{
				string text = DisplayList[0].Text;
				if(text.Contains("?"))
				{
					isBattery = true;
					// Example: "40?70?2" with maxEnergy 100 gives startingEnergy 40,
					// remainingEnergy 0.7 and batteryNumber 2.
					string[] split = text.Split(new char[]{'?'});
					if(split.Length > 1)
					{
						startingEnergy = float.Parse(split[0]);
						remainingEnergy =  float.Parse(split[1]) / Manager<EnergyManager>.Instance.maxEnergy;
						batteryNumber = int.Parse(split[2]);
						batteryInit = false;
						BaterieProgressBar.OnFinish +=FinishBatteryAnim;
					}
				}
				else
				{
					isBattery = false;
				}
				// Battery rewards pass a single space instead of the encoded text.
				OnAnimIn(isBattery ? " " : DisplayList[0].Text, DisplayList[0].Title);
			}

		}
		GameObject instantiatedGameObject = Instantiate(visualObject, StartPosition.position, Quaternion.identity) as GameObject;

		// Starts at zero scale so the animation grows it toward TargetScale.
		instantiatedGameObject.transform.localScale = Vector3.zero;

		if(instantiatedGameObject.tag == "Projectile")
		{
			instantiatedGameObject.GetComponentInChildren<MeshRenderer>().material.SetFloat("MaterialisationPercent", 1);
		}

		if (isBattery)
		{
			instanceBaterie = instantiatedGameObject.GetComponent<BaterieProgressBar>();
			// Example: 40 of 100 gives 0.4; 120 of 100 is held at 0.99.
			instanceBaterie.percent = startingEnergy / Manager<EnergyManager>.Instance.maxEnergy >= 1f ? 0.99f : startingEnergy / Manager<EnergyManager>.Instance.maxEnergy;
		}

		ProgAnimation anim = instantiatedGameObject.AddComponent<ProgAnimation>();
		anim.DampingPosition = AnimationDamping;
		anim.DampingScale = AnimationDamping;
		anim.TargetScale = Vector3.one;
		anim.TargetPosition = FrontPosition.position;
		anim.usePosition = true;
		anim.useScale = true;
		// The same animation also finishes the later push-back, which sets Ready and lets the next
		// reward spawn.
		anim.OnAnimFinished += SwitchToReady;

		CurrentRewardPopUp = anim;

		// Battery rewards get their own display time.
		timer = isBattery ? ShowRewardTimeBattery : ShowRewardTime;
	}

	private void FinishBatteryAnim()
	{
		// Clearing isBattery lets Update start counting the timer down.
		isBattery = false;
		BaterieProgressBar.OnFinish -=FinishBatteryAnim;
	}

	private void PushRewardBack()
	{
		// Reverses the pop-up to StartPosition at zero scale, destroys it when done, and drops the
		// reference so this runs once.
		if (timer <= 0 && CurrentRewardPopUp)
		{
			state = RewardScreenState.AnimOut;

			if (OnAnimOut != null)
			{
				OnAnimOut();
			}

			CurrentRewardPopUp.TargetPosition = StartPosition.position;
			CurrentRewardPopUp.TargetScale = Vector3.zero;
			CurrentRewardPopUp.DestroyOnEnd = true;
			CurrentRewardPopUp = null;
		}
	}

	public void SkipAnimation()
	{
		// Jumps a running animation to its end; a finished or absent one is left alone.
		if(CurrentRewardPopUp != null && !CurrentRewardPopUp.AnimationFinished)
			CurrentRewardPopUp.GotoEnd();
	}
}
