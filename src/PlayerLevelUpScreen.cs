/*
 * Level-up reward prompt. SetLevelUpData stores the band levels gained and any new ability. It
 * either skips straight to OkButtonClicked or sends the reward to the movie. OkButtonClicked moves
 * on to the new-ability prompt, the band level-up prompt or the final score-screen step, then
 * refreshes the score screen. Instance is set in the constructor; NewAbilityScreen reads
 * addedBandLevel.
 */
using Scaleform;
using UnityEngine;

public class PlayerLevelUpScreen : BSFScreen
{
	private static PlayerLevelUpScreen instance = null;
	public int addedBandLevel = 0;
	private PlayerAbility ability;

	//Constructor
	public PlayerLevelUpScreen()
	{
		instance = this;
	}

	public static PlayerLevelUpScreen Instance
	{
		get
		{
			return instance;
		}
	}

	public override void OnInit(Value _movie, int _instanceId)
	{
		base.OnInit(_movie, _instanceId);
	}

	public void SetLevelUpData(Reward reward, PlayerAbility _ability = PlayerAbility.None)
	{
		addedBandLevel = reward.addedLevelInBand;
		ability = _ability;

		// Example: 0 sparks, 0 batteries and the ability Dash skip the display; 0 sparks, 0
		// batteries, no ability and no band levels still show it.
		if ((reward.sparks == 0 && reward.batteries == 0) && (_ability != PlayerAbility.None || addedBandLevel != 0))
		{
			OkButtonClicked();
		}
		else
		{
			// Only the first item's temporary name is sent; with no items an empty string is used.
			if (reward.items.Length > 0)
			{
				// The movie may not be set yet, in which case nothing is sent.
				if (movie != null)
					movie.InvokeOneWay("SetLevelUpData", new object[] { reward.energy, reward.sparks, reward.items[0].itemName.temporary, ability.ToString(), reward.batteries });
			}
			else
			{
				if (movie != null)
					movie.InvokeOneWay("SetLevelUpData", new object[] { reward.energy, reward.sparks, string.Empty, ability.ToString(), reward.batteries });
			}
		}
	}

	public void OkButtonClicked()
	{
		if (ability != PlayerAbility.None)
		{
			UIScreenDefinition.NEW_ABILITY.ShowPrompt(ability.ToString());
		}
		else if (addedBandLevel > 0)
		{
			UIScreenDefinition.BAND_LEVELUP.ShowPrompt();
		}
		else
		{
			// Levels up to 24 set WillReachMaxLevel; at 25 it is cleared and the score screen
			// button is shown instead of the experience animation.
			if(Manager<PlayerLevelManager>.Instance.PlayerLevel <= 24)
				Manager<PlayerLevelManager>.Instance.WillReachMaxLevel = true;

			if (Manager<PlayerLevelManager>.Instance.PlayerLevel == 25)
			{
				Manager<PlayerLevelManager>.Instance.WillReachMaxLevel = false;
				ScoreScreen.Instance.ShowButton();
			}
			else
			{
				ScoreManager.AddExperienceAnimation();
			}
		}

		// Runs on every branch, so ScoreScreen.Instance must exist.
		ScoreScreen.Instance.Refresh();
		AudioManager.Play("MenuForward");
	}
}
