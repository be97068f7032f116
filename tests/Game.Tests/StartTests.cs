/*
 * The start, the profile kept between starts and the texts that reach Flash.
 */
using System;
using System.Linq;
using Host;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Boots the game host through Boot and checks the lines it printed: the loading bar climbs,
	/// one tip is shown, the home screen opens without errors, and the HUD matches the managers.
	/// Every concrete manager must have an instance. One test boots twice with the same saved
	/// profile and checks that sparks survive and the daily reward prompt does not come back.
	/// Another checks the localized texts sent to Flash and the fallback texts for a missing key or
	/// bundle.
	/// </summary>
	public class StartTests
	{
		/// <summary>
		/// Takes the lock on Boot.Printed and copies the matching lines with ToArray inside it, so
		/// other code that takes the same lock cannot change the list during the copy.
		/// </summary>
		static string[] Printed(string start)
		{
			lock (Boot.Printed) { return Boot.Printed.Where(l => l.StartsWith(start)).ToArray(); }
		}

		[Fact]
		public void StartReachesHomeWithTheHud()
		{
			Boot.Home(Boot.Prefs("{\"TutorialDone\":1}"));
			int[] progress = Printed("flash> LoadingIntroScreen updateProgressBar ").Select(l => int.Parse(l.Split(' ').Last())).ToArray();
			Assert.True(progress.Length > 40 && progress.Zip(progress.Skip(1), (a, b) => a < b).All(up => up));
			Assert.Single(Printed("flash> LoadingIntroScreen changeTips "));
			Assert.Single(Printed("flash> showView HomeScreen "));
			Assert.Empty(Printed("error> "));
			UserManager user = Manager<UserManager>.Instance;
			// The energy is cast to int before printing, so an energy of 12.7 is expected as 12.
			Assert.Equal(new[] { "flash> HudScreen setUserInfo " + (int)Manager<EnergyManager>.Instance.Energy + " " + Manager<StatsManager>.Instance.BestDistance + " " + user.Sparks + " " + user.BatteriesInGame },
				Printed("flash> HudScreen setUserInfo "));
			Assert.Equal(new[] { "DailyRewardsScreen", "HomeScreen", "HudScreen" }, BSFManager.Instance.Views.Values.OrderBy(v => v));
			Assert.True(Manager<Preloader>.Instance.Ready && Manager<LevelGeneratorManager>.Instance.Running);
			// Reflection covers every non-abstract ManagerBase subclass in that assembly, so a new
			// manager is checked without editing this test.
			foreach (Type manager in typeof(ManagerBase).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(ManagerBase)) && !t.IsAbstract))
			{
				Assert.NotNull(typeof(Manager<>).MakeGenericType(manager).GetProperty("Instance").GetValue(null));
			}
		}

		[Fact]
		public void GameSceneAloneRunsWithoutErrors()
		{
			Boot.Start(null, Preloader.WORLD).Run("wait 0.5");
			Assert.Empty(Printed("error> NullReferenceException"));
		}

		[Fact]
		public void ProfileIsThereAfterARestart()
		{
			string prefs = Boot.Prefs("{\"TutorialDone\":1}");
			// Both boots pass the same prefs string, so the second boot loads the profile saved
			// after the reward: the HUD should show 25 sparks.
			Boot.Home(prefs).Run("flash DailyRewardsScreen RewardRedeemed", "wait 1");
			Boot.Home(prefs);
			Assert.Equal(25, Manager<UserManager>.Instance.Sparks);
			Assert.Equal(new[] { "flash> HudScreen setUserInfo 0 0 25 0" }, Printed("flash> HudScreen setUserInfo "));
			Assert.Empty(Printed("flash> showPrompt DailyRewardsScreen "));
		}

		[Fact]
		public void ScreensGetTheirTexts()
		{
			Boot.Home(Boot.Prefs("{\"TutorialDone\":1}"));
			Assert.Contains("flash> setLocalizationBundle LocalizationBundle{bundleID:UI_HomeScreen}", Printed("flash> setLocalizationBundle "));
			Assert.Contains("flash> setLocalizationText LocalizationText{locID:tloc_run, locText:Run}", Printed("flash> setLocalizationText "));
			// The prefix "flash> LoadingIntroScreen changeTips " is 37 characters long, so
			// Substring(37) leaves only the tip text.
			string tip = Printed("flash> LoadingIntroScreen changeTips ")[0].Substring(37);
			Assert.Contains(tip, LocalizationManager.GetText("UI_LoadingIntro", "tdyn_tips").Split(';'));
			Assert.Equal("Not enough sparks", LocalizationManager.GetText("UI_MessageScreen", "enough_sparks_title"));
			Assert.Equal("Text Not Found", LocalizationManager.GetText("UI_MessageScreen", "nothing"));
			Assert.Equal("Bundle Not Found", LocalizationManager.GetText("UI_Nothing", "nothing"));
		}
	}
}
