/*
 * Drives the daily-reward Scaleform movie. On init it sends the movie the streak day, the time
 * left before the reward expires and a localized "day" label. UpdateCountdown either refreshes
 * that countdown or, once the time is used up, stops it, closes the screen and resets the daily
 * reward. RewardRedeemed copies the pending reward into an ASReward, converts it to the
 * ActionScript Reward class for display, and only then awards it.
 */
using UnityEngine;

public class DailyRewardsScreen : BSFScreen
{	
	//--------------------------------------------------
	// Classes
	//--------------------------------------------------

	public class ASReward
	{
		/// <summary>
		/// Public fields carry the values that ConvertToASObject maps onto the ActionScript Reward
		/// object.
		/// </summary>
		public int energy;
		public int sparks;

		public ASReward(int energy, int sparks, ItemData[] items)
		{
			this.energy = energy;
			this.sparks = sparks;
		}
	}

	//--------------------------------------------------
	// Overrides
	//--------------------------------------------------

	public override void OnInit (Scaleform.Value _movie, int _instanceId)
	{
		base.OnInit (_movie, _instanceId);

		// DayInRow is shown plus one, so a DayInRow of 0 is displayed as day 1; the TimeSpan is
		// sent as its standard string form such as "02:15:30".
		movie.InvokeOneWay("initUI", new object[] {Manager<RewardManager>.Instance.DayInRow + 1, Manager<RewardManager>.Instance.TimeSpanUntilRewardExpire.ToString(), LocalizationManager.GetText("UI_DailyRewardsScreen", "day")});
	}

	public void UpdateCountdown()
	{
		// A zero or negative remaining time counts as expired.
		if(Manager<RewardManager>.Instance.TimeSpanUntilRewardExpire.TotalSeconds <= 0)
		{
			movie.InvokeOneWay("killUICountdown");
			Close();
			Manager<RewardManager>.Instance.ResetDailyReward();
		}
		else
		{
			movie.InvokeOneWay("updateUICountdown", new object[] {Manager<RewardManager>.Instance.TimeSpanUntilRewardExpire.ToString()});
		}
	}

	//--------------------------------------------------
	// Methods
	//--------------------------------------------------

	public void RewardRedeemed()
	{
		Manager<StatsManager>.Instance.OpenChest();
		// NextDailyReward is read here, before AwardDailyReward runs, so the movie shows the
		// values taken before any change the award makes.
		ASReward asReward = new ASReward(Manager<RewardManager>.Instance.NextDailyReward.energy,
		                                 Manager<RewardManager>.Instance.NextDailyReward.sparks, 
		                                 Manager<RewardManager>.Instance.NextDailyReward.items);

		Scaleform.Value tmp = Scaleform.Value.ConvertToASObject(asReward, BSFManager.Instance, "com.torrotor.project.asset.misc.rewards.Reward");
		movie.InvokeOneWay("ShowRewardAwarded", new object[] { tmp});

		Manager<RewardManager>.Instance.AwardDailyReward();	
	}

	public void CloseDailyReward()
	{
		// The HUD may not exist when this screen closes, so its sparks refresh is skipped in that
		// case.
		if(HudScreen.Instance != null)
		{
			HudScreen.Instance.UpdateSparks();
		}
		Close();
		AudioManager.Play("MenuForward");
	}
}
