/*
 * The menus around the run: options, me and stats, locker and store, characters, batteries, daily rewards,
 * tutorial (its track's Scene runs its clips in order to the end) and level up, each driven from the start
 * through Flash's calls.
 */
using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each test boots home through Boot and calls screen methods with "flash Screen Method args"
	/// commands. It then checks the printed lines and the managers' state, and several tests reboot
	/// on the same prefs to check what was saved.
	/// </summary>
	public class MenuTests
	{
		/// <summary>
		/// Matches a whole printed line exactly, not a prefix, under Printed's lock.
		/// </summary>
		static bool Shown(string line)
		{
			lock (Boot.Printed) { return Boot.Printed.Contains("flash> " + line); }
		}

		[Fact]
		public void OptionsChangeAtOnceAndShowNextTime()
		{
			GameHost game = Boot.Home(Boot.Returning());
			// SFX is set to 40 percent, music is turned off and sensitivity is set to 100 percent.
			// The how-to-play, privacy and agreement screens are visited, and options is closed
			// and reopened so its defaults print again.
			game.Run("flash HudScreen OptionsButtonClicked", "wait 0.1", "flash OptionsScreen SFXPercentTracking 40",
				"flash OptionsScreen OnToggleMusic False", "flash OptionsScreen MouseSensitivityPercentTracking 100",
				"flash OptionsScreen HowToPlay", "wait 0.1", "flash HowToPlayScreen ChangeText 2", "flash HowToPlayScreen Close",
				"flash OptionsScreen Privacy", "wait 0.1", "flash ShortPrivacyScreen PromptURL http://example.com/privacy",
				"flash ShortPrivacyScreen LaunchURL", "flash ShortPrivacyScreen OnBack",
				"flash OptionsScreen UserAgreement", "wait 0.1", "flash PrivacyScreen OnBack",
				"flash OptionsScreen Close", "flash HudScreen OptionsButtonClicked", "wait 0.1");
			OptionManager options = Manager<OptionManager>.Instance;
			// The percents come back as volumes: 40 gives 0.4 and music off gives 0. Sensitivity
			// at 100 percent reads as 0.5.
			Assert.Equal((0.4f, 0f, 0.5f), (options.SFXVolume, options.MusicVolume, options.ControlSensitivity));
			// The reopened screen shows the stored values as percents again: 40, 0 and 100.
			Assert.True(Shown("OptionsScreen setDefaultValues 40 0 100"));
			Assert.True(Shown("HowToPlayScreen localize Shoot Double tap to throw."));
			// LaunchURL prints a url line with the address given to PromptURL.
			Assert.Contains("url> http://example.com/privacy", Boot.Printed);

			// This time options is opened from the pause screen during a run, and the music is
			// changed there.
			game.Run("flash OptionsScreen Close", "flash HomeScreen RunButtonClicked", "wait 3", "flash IngameHudScreen PauseButtonClicked", "wait 0.1",
				"flash PauseScreen OptionsButtonClicked", "wait 0.1", "flash OptionsScreen MusicPercentTracking 30", "flash OptionsScreen Close",
				"flash PauseScreen OnClose", "wait 0.1");
			// The options prompt opened from pause carries the fromPause argument.
			Assert.Contains(Boot.Printed, l => l.StartsWith("flash> showPrompt OptionsScreen") && l.Contains(" fromPause"));
			Assert.Equal(0.3f, options.MusicVolume);
			// Pause's in-animation prints once, even though options was opened from pause and
			// closed back to it.
			Assert.Single(Boot.Printed, "flash> PauseScreen startInAnimation");
		}

		[Fact]
		public void MeAndStatsShowTheProfile()
		{
			GameHost game = Boot.Home(Boot.Returning());
			// Sparks are set directly, after boot, so the me screen shows 120.
			Manager<UserManager>.Instance.Sparks = 120;
			// Logs one day, read back below as Days in a row 1.
			Manager<StatsManager>.Instance.DayRowLogged();
			game.Run("flash HomeScreen MeButtonClicked", "wait 0.1", "flash MeScreen StatsButtonClicked", "wait 0.1",
				"flash StatsScreen SetCaller HOME", "flash StatsScreen HomeButtonClicked", "wait 0.1");
			Assert.True(Shown("MeScreen setUserInfo 120 0 0"));
			// The stats screen prints 34 stat rows in all.
			Assert.Equal(34, Boot.Printed.Count(l => l.StartsWith("flash> StatsScreen setStat ")));
			Assert.True(Shown("StatsScreen setStat SingleStatData{label:Sparks, value:120}"));
			Assert.True(Shown("StatsScreen setStat SingleStatData{label:Days in a row, value:1}"));
			// Two home views: the one at boot and the one after HomeButtonClicked with the caller
			// set to HOME.
			Assert.Equal(2, Boot.Printed.Count(l => l.StartsWith("flash> showView HomeScreen")));
		}

		[Fact]
		public void StoreBuysAndEquipsAndKeepsIt()
		{
			string prefs = Boot.Returning();
			GameHost game = Boot.Home(prefs);
			Manager<UserManager>.Instance.Sparks = 1000;
			// The path runs me → store → the equip screen's store for slot 0 → buy the hat at 100
			// → equip it → back.
			game.Run("flash HomeScreen MeButtonClicked", "wait 0.1", "flash MeScreen StoreButtonClicked", "wait 0.1",
				"flash EquipScreen StoreButtonClicked 0", "wait 0.2", "flash StoreScreen BuyItem 100 " + Items.HAT,
				"flash StoreScreen EquipItem " + Items.HAT, "wait 0.1", "flash StoreScreen BackButtonClicked", "wait 0.2");
			// Before buying, the equip screen shows no hat in the hats slot.
			Assert.True(Shown("EquipScreen setItem None hats false"));
			Assert.Contains(Boot.Printed, l => l.StartsWith("flash> StoreScreen addItem StoreItem{id:" + Items.HAT + ", currency:0, value:100,"));
			// 1000 sparks less the 100 price leaves 900.
			Assert.Equal(900, Manager<UserManager>.Instance.Sparks);
			Assert.True(Shown("StoreScreen setCurrencies 900"));
			// Equipping puts a model named Cap under the character's head bone.
			Assert.Contains(Player.Instance.FindBone("Head").GetComponentsInChildren<Transform>(), t => t.name.StartsWith("Cap"));

			// After a reboot on the same prefs the hat is still owned and equipped, and the sparks
			// stay at 900.
			Boot.Home(prefs);
			ItemData hat = Manager<InventoryManager>.Instance.GetItem(Items.HAT);
			Assert.True(hat.currentState.owned && hat.currentState.equiped);
			Assert.Equal(900, Manager<UserManager>.Instance.Sparks);
		}

		[Fact]
		public void CharacterSelectedIsTheOnlyOneAndStays()
		{
			string prefs = Boot.Returning();
			GameHost game = Boot.Home(prefs);
			Assert.Equal("Boy", Player.Instance.Character.name);
			game.Run("flash HomeScreen MeButtonClicked", "wait 0.1", "flash MeScreen CharacterButtonClicked", "wait 0.1",
				"flash CharacterSelectionScreen CharacterSelected " + Items.GIRL, "wait 0.1");
			Assert.Equal("Girl", Player.Instance.Character.name);
			Assert.True(Shown("MeScreen setUserInfo 0 0 0"));

			Boot.Home(prefs);
			// After the reboot exactly one character is equipped, the one chosen.
			Assert.Equal(new[] { "Girl" }, Manager<InventoryManager>.Instance.GetItemsByType<CharacterData>().Where(c => c.currentState.equiped).Select(c => c.name));
			Assert.Equal("Girl", Player.Instance.Character.name);
		}

		[Fact]
		public void BatteryCostsSparksOrSaysThereAreTooFew()
		{
			string prefs = Boot.Returning();
			GameHost game = Boot.Home(prefs);
			Manager<UserManager>.Instance.Sparks = 300;
			game.Run("flash HudScreen BatteryButtonClicked", "wait 0.1", "flash BuyBatteryScreen OnOkClicked");
			// 300 sparks less the 250 a battery costs leaves 50, and batteries go from 0 to 1.
			Assert.Equal((50, 1), (Manager<UserManager>.Instance.Sparks, Manager<UserManager>.Instance.BatteriesInGame));

			// A second buy with 50 sparks changes nothing and shows the not-enough-sparks message.
			game.Run("flash BuyBatteryScreen OnOkClicked", "wait 0.1");
			Assert.Equal((50, 1), (Manager<UserManager>.Instance.Sparks, Manager<UserManager>.Instance.BatteriesInGame));
			Assert.Contains(Boot.Printed, l => l.StartsWith("flash> showPrompt MessageScreen") && l.Contains("Not enough sparks"));
			game.Run("flash MessageScreen OkButtonClicked", "wait 0.1");
			// Closing the message also closes the buy screen.
			Assert.Null(BuyBatteryScreen.Instance);

			Boot.Home(prefs);
			Assert.Equal((50, 1), (Manager<UserManager>.Instance.Sparks, Manager<UserManager>.Instance.BatteriesInGame));
		}

		[Fact]
		public void TutorialRunsOnTheFirstStartAndOnlyThen()
		{
			// An empty profile has no TutorialDone, so the tutorial runs on this start.
			string prefs = Boot.Prefs("{}");
			GameHost game = Boot.Home(prefs);
			game.Run("flash HomeScreen ShowTapToStart", "flash HomeScreen RunButtonClicked", "wait 2");
			Assert.True(Shown("HomeScreen TutorialReady") && Shown("HomeScreen showTap"));
			// During the tutorial neither the hud nor the daily reward is prompted.
			Assert.DoesNotContain(Boot.Printed, l => l.StartsWith("flash> showPrompt HudScreen") || l.StartsWith("flash> showPrompt DailyRewardsScreen"));
			Assert.Contains(Boot.Printed, l => l.StartsWith("flash> showPrompt GesturesScreen"));
			Assert.Contains(Boot.Printed, l => l.StartsWith("flash> showPrompt FeedbackScreen"));
			Assert.Contains(Boot.Printed, l => l.StartsWith("flash> GesturesScreen ShowGesture SwipeUp "));
			// Great feedback comes only after the asked gesture, not before.
			Assert.DoesNotContain(Boot.Printed, l => l.StartsWith("flash> FeedbackScreen ShowGreat"));

			game.Run("swipe up", "wait 3");
			Assert.Contains(Boot.Printed, l => l.StartsWith("flash> FeedbackScreen ShowGreat"));
			Assert.Contains(Boot.Printed, l => l.StartsWith("flash> TutorialScreen ShowPopup") && l.Contains(" true Battery"));
			game.Run("flash TutorialScreen OkButtonClicked", "wait 0.1");
			// The tutorial flag stays on until the highlighted battery is clicked.
			Assert.True(Shown("IngameHudScreen highlightBattery") && Manager<GameManager>.Instance.Tutorial);
			game.Run("flash IngameHudScreen TutorialBatteryClicked", "wait 0.1");
			Assert.True(Shown("IngameHudScreen EndTutorial") && Shown("TutorialScreen close"));
			Assert.False(Manager<GameManager>.Instance.Tutorial);

			// Boot.Start clears Printed, so the checks below see only this second boot's lines.
			Boot.Home(prefs);
			Assert.False(Shown("HomeScreen TutorialReady"));
			Assert.Contains(Boot.Printed, l => l.StartsWith("flash> showPrompt HudScreen"));
		}

		[Fact]
		public void RunExperienceRaisesTheLevel()
		{
			// Two runs, each ending on the track's wall; their scores together pass the first level.
			GameHost game = Boot.Home(Boot.Returning());
			game.Run("flash HomeScreen RunButtonClicked", "wait 26");
			// scoreForScreen is static and holds the last run's score, so it is read after each
			// run.
			int experience = ScoreManager.scoreForScreen, sparks = Manager<UserManager>.Instance.Sparks;
			game.Run("flash ScoreScreen OnRetry", "wait 28");
			ScoreManager score = Manager<ScoreManager>.Instance;
			experience += ScoreManager.scoreForScreen;
			int runSparks = ScoreManager.scoreForScreen - (int)score.Distance - (int)score.Energy; // this run's sparks (sparkValue 1)
			sparks += runSparks;
			LevelCap[] caps = Manager<PlayerLevelManager>.Instance.levels;
			// This is the index of the last cap reached: the count of caps whose threshold is at
			// most the experience, less 1. With thresholds 0, 100 and 250, an experience of 180
			// gives 2 − 1 = 1.
			int level = caps.Count(c => c.experienceUnlock <= experience) - 1;
			PlayerAbility gained = caps[level].unlockAbility;
			// The score screen's update leads to the level-up screen and then to the new-ability
			// screen for the ability gained.
			game.Run("flash ScoreScreen AskForPreCoreAnimation", "flash ScoreScreen MakeAllUpdate False", "wait 0.1",
				"flash PlayerLevelUpScreen OkButtonClicked", "wait 0.1", "flash NewAbilityScreen GetTrad " + gained, "flash NewAbilityScreen OkButtonClicked", "wait 0.1");
			PlayerLevelManager levels = Manager<PlayerLevelManager>.Instance;
			// The last score data line, split on spaces for the field checks below.
			string[] data = Boot.Printed.Last(l => l.StartsWith("flash> ScoreScreen SetScoreData ")).Split(' ');
			Assert.Equal(runSparks.ToString(), data[6]); // after the title "Good run!" and the sparks held before
			// Expected: the level reached, every cap's ability up to that level combined with |,
			// and the sparks plus that level's reward.
			Assert.Equal((level, caps.Take(level + 1).Aggregate(PlayerAbility.None, (a, c) => a | c.unlockAbility), sparks + caps[level].reward.sparks),
				(levels.PlayerLevel, levels.abilities, Manager<UserManager>.Instance.Sparks));
			Assert.True(Shown("PlayerLevelUpScreen SetLevelUpData 0 " + caps[level].reward.sparks + "  " + gained + " 0"));
			Assert.Contains(Boot.Printed, l => l.StartsWith("flash> showPrompt NewAbilityScreen") && l.EndsWith(" " + gained));
			Assert.Contains(Boot.Printed, l => l.StartsWith("flash> NewAbilityScreen localize New ability "));
		}

		[Fact]
		public void DailyRewardCountsTheDaysInARow()
		{
			// The reward was last taken yesterday, with 2 days in a row, so today is the third
			// day.
			string prefs = Boot.Prefs("{\"TutorialDone\":1,\"DailyRewardDay\":" + (Boot.Today - 1) + ",\"DailyRewardDayInRow\":2}");
			GameHost game = Boot.Home(prefs);
			// The rewards screen opens on day 3.
			Assert.Contains(Boot.Printed, l => l.StartsWith("flash> DailyRewardsScreen initUI 3 "));
			game.Run("flash DailyRewardsScreen RewardRedeemed", "flash DailyRewardsScreen CloseDailyReward", "wait 0.2");
			// Starting from 0 sparks, the day-3 reward adds 75.
			Assert.Equal(75, Manager<UserManager>.Instance.Sparks);
			Assert.True(Shown("DailyRewardsScreen ShowRewardAwarded Reward{energy:0, sparks:75}"));
			Assert.Equal(3, Manager<RewardManager>.Instance.DayInRow);

			Boot.Home(prefs);
			// Today's reward is recorded, so the reboot does not offer it again.
			Assert.False(Manager<RewardManager>.Instance.ShowDailyReward);
			Assert.DoesNotContain(Boot.Printed, l => l.StartsWith("flash> showPrompt DailyRewardsScreen"));
			Assert.Equal(75, Manager<UserManager>.Instance.Sparks);
		}
	}
}
