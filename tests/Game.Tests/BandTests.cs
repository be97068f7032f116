/*
 * The band jobs through the simulated band and the firmware server: sync, errors, firmware update and the band test GUI.
 */
using System;
using System.Linq;
using Host;
using UnityEngine.StandIn.Android;
using UnityEngine.StandIn.Servers;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each test boots a fresh game through Boot and drives it with host commands. Most assertions
	/// read the shared Boot.Printed log of flash, band and gui lines rather than screen objects.
	/// </summary>
	public class BandTests
	{
		/// <summary>
		/// The simulated band's name. It is used both to create the band with the band command and
		/// to pick it from the result list, so the prompts checked below must contain it.
		/// </summary>
		const string Name = "Zenvivel/AA:BB:CC:DD:EE:01";

		// Runs frames until done.
		static void Until(GameHost game, Func<bool> done, int frames = 300)
		{
			// The condition is checked before each frame, so a condition already true runs no
			// frames. Reaching the frame limit does not fail; the caller's next assertion is what
			// reports a condition that never came.
			for (int i = 0; i < frames && !done(); i++)
			{
				game.Frames(1);
			}
		}

		/// <summary>
		/// Takes the same lock the Output.Printed handler adds under. It returns the latest line
		/// with the prefix, or null when none was printed, which the update test uses as its
		/// not-yet signal.
		/// </summary>
		static string Last(string start) { lock (Boot.Printed) { return Boot.Printed.LastOrDefault(l => l.StartsWith(start)); } }

		// What the band test GUI shows, its console included.
		static string Gui() { return Last("gui> "); }

		// From home on the profile prefs, after the commands given, through the search (the list kept past the scan's end), the pick
		// and the absorb of a band with 150 activity and 2 full cells, to the unlock screen.
		static GameHost Absorb(string prefs, params string[] before)
		{
			GameHost game = Boot.Home(prefs);
			game.Run(before);
			// The commands run in order through Execute. The band therefore exists before the
			// absorb click starts the search, and the pick comes only after the wait has let the
			// scan run to its end.
			game.Run("band " + Name + " 150 2", "flash HomeScreen AbsorbButtonClicked", "wait " + (BluetoothClientBridge.ScanTime + 1), "flash BandResultLargeScreen OnBandSelected " + Name, "wait 2");
			// With no before commands the lambda is true at once and no frames run. With the
			// firmware test's command it waits up to 300 frames for the client manager to flag
			// that an update is needed.
			Until(game, () => ZenvivelBTClientManager.Instance.NeedsUpdate || before.Length == 0);
			// The prompt's total is 150 activity plus 2 full cells × 1000 = 2150, followed by the
			// per-cell value 1000 that OnAbsorb is given next.
			Assert.EndsWith(" 2150,1000", Last("flash> showPrompt BandSelectedScreen"));
			game.Run("flash BandSelectedScreen OnAbsorb 2150 1000", "wait 1");
			return game;
		}

		[Fact]
		public void SyncAddsTheBandsEnergyAndLeavesItErasedAndSynced()
		{
			// The prefs path is kept so the reboot at the end reads the same saved profile.
			string prefs = Boot.Returning();
			GameHost game = Absorb(prefs);
			// Energy before the sync, the base for the charge check below.
			float energy = Manager<EnergyManager>.Instance.Energy;
			game.Run("flash UnlockScreen SetUnlocks 0 1 2150 0 1000");
			Band band = Bands.Get(Name);
			// After the sync the band is erased: activity, full cells and time since last sync are
			// all zero.
			Assert.True(band.Activity == 0 && band.FullCells == 0 && band.TimeSinceLastSync == 0);
			// Two batteries, one for each full cell.
			Assert.Equal(2, Manager<UserManager>.Instance.BatteriesInGame);
			// Of 2150, the 2 cells take 2000 and the remaining 150 is 150/1000 = 0.15 of a
			// battery. That share of maxEnergy is added to the energy, compared to 3 decimals.
			Assert.Equal(energy + 0.15f * Manager<EnergyManager>.Instance.maxEnergy, Manager<EnergyManager>.Instance.Energy, 3);
			Assert.Equal(2150, Manager<StatsManager>.Instance.EnergyScanned);
			Assert.Equal(1, Manager<StatsManager>.Instance.ScanBand);
			Until(game, () => Last("flash> showView").StartsWith("flash> showView HomeScreen"), 900);
			Assert.StartsWith("flash> showView HomeScreen", Last("flash> showView"));

			(int, int, float) synced = (Manager<UserManager>.Instance.Sparks, Manager<UserManager>.Instance.BatteriesInGame, Manager<EnergyManager>.Instance.Energy);
			// A second boot on the same prefs reloads the profile. The tuple taken just before
			// must match, which shows the synced sparks, batteries and energy were saved.
			Boot.Home(prefs);
			Assert.Equal(synced, (Manager<UserManager>.Instance.Sparks, Manager<UserManager>.Instance.BatteriesInGame, Manager<EnergyManager>.Instance.Energy));
		}

		[Fact]
		public void SearchAndSyncErrorsShowTheirScreens()
		{
			GameHost game = Boot.Home(Boot.Returning());
			// No band was created, so the scan ends empty and the error screen shows.
			game.Run("flash HomeScreen AbsorbButtonClicked", "wait " + (BluetoothClientBridge.ScanTime + 1));
			Assert.Equal("flash> BandErrorScreen setMessage No band found", Last("flash> BandErrorScreen setMessage"));
			// Mute and autoconnect are toggled before the retry. setOptions true true on the new
			// search shows both carried over.
			game.Run("flash BandErrorScreen OnMute", "flash BandErrorScreen OnAutoConnect", "flash BandErrorScreen OnRetry", "wait 1");
			Assert.Equal("flash> BandSearchScreen setOptions true true", Last("flash> BandSearchScreen"));
			// The band is dropped 0.2 s after the pick, while the connection is still under way,
			// which gives the disconnect message.
			game.Run("band " + Name + " 150 2", "wait 1", "flash BandResultLargeScreen OnBandSelected " + Name, "wait 0.2", "drop " + Name, "wait 1");
			Assert.Equal("flash> BandErrorScreen setMessage The band disconnected", Last("flash> BandErrorScreen setMessage"));
			game.Run("flash BandErrorScreen OnCancel", "wait 1");
			// Cancel closes the error screen, leaving no instance.
			Assert.Null(BandErrorScreen.Instance);

			// A disconnect while the search shows closes it once, on the disconnect's message.
			game = Boot.Home(Boot.Returning());
			// Marks the log's length so the single-close check only looks at lines printed from
			// here on.
			int shown = Boot.Printed.Count;
			game.Run("flash HomeScreen AbsorbButtonClicked", "wait 1");
			// Calls the disconnect callback directly while the search screen is up.
			ZenvivelBTClientManager.Instance.deviceWasDisconnectedCallback(Name);
			game.Run("wait 1");
			// Assert.Single with a value requires that exact line to occur exactly once among the
			// new lines.
			Assert.Single(Boot.Printed.Skip(shown), "flash> BandSearchScreen close");
			Assert.Equal("flash> BandErrorScreen setMessage The band disconnected", Last("flash> BandErrorScreen setMessage"));
			game.Run("flash BandErrorScreen OnRetry", "wait 1");
			// Stopping the manager during the retried search gives the Bluetooth error message.
			ZenvivelBTClientManager.Instance.didStopManagerCallback("off");
			game.Run("wait 1");
			Assert.Equal("flash> BandErrorScreen setMessage Bluetooth error", Last("flash> BandErrorScreen setMessage"));

			// With autoconnect on, the last band connects as soon as it joins the list.
			game = Boot.Home(Boot.Prefs("{\"TutorialDone\":1,\"DailyRewardDay\":" + Boot.Today + ",\"band-autoconnect\":\"1\",\"band-last\":\"" + Name + "\"}"));
			// Band 02 is listed first and is not picked. Name joins only after the search has
			// begun, and no pick command is given, yet the prompt that follows names Name.
			game.Run("band Zenvivel/AA:BB:CC:DD:EE:02 10 0", "flash HomeScreen AbsorbButtonClicked", "wait 1", "band " + Name + " 150 2", "wait 2");
			Assert.StartsWith("flash> showPrompt BandSelectedScreen", Last("flash> showPrompt"));
			Assert.Contains(Name, Last("flash> showPrompt"));
		}

		[Fact]
		public void UpdateSendsTheLatestFirmwareAndABadCrcFails()
		{
			// Kept so the finally block can put the server back.
			long latest = FirmwareServer.LatestVersion;
			// The first pass adds the corrupt flag as a separate argument (hence the leading
			// space); the second pass sends a clean image.
			foreach (string corrupt in new[] { " corrupt", "" })
			{
				GameHost game = null;
				try
				{
					// The firmware command is passed to Absorb as a before command, so Absorb
					// waits until the band is flagged as needing the update.
					game = Absorb(Boot.Returning(), "firmware " + (latest + 1000) + corrupt);
					Band band = Bands.Get(Name);
					game.Run("flash UnlockScreen SetUnlocks 0 1 2150 0 1000");
					Until(game, () => Last("flash> showPrompt BandUpdate") != null, 900);
					game.Run("flash BandUpdate OnUpdateClicked");
					// The first wait ends when the band enters its bootloader or a failure prints.
					// The second waits up to 4000 frames for it to leave the bootloader, so the
					// result checked below is final.
					Until(game, () => band.Bootloader || Last("flash> BandUpdate updateFailure") != null);
					Until(game, () => !band.Bootloader, 4000);
					if (corrupt != "")
					{
						Assert.Equal("flash> BandUpdate updateFailure", Last("flash> BandUpdate"));
						Assert.Null(BandUpdate.Instance);
						// After a CRC failure the band keeps the version it had.
						Assert.Equal(latest, band.FirmwareVersion);
						continue;
					}
					Assert.Equal("flash> BandUpdate updateSuccess", Last("flash> BandUpdate"));
					Assert.Contains("flash> BandUpdate updatePercent 100.00", Boot.Printed);
					// A good image leaves the band valid, on the new version, at level 5 and out
					// of the bootloader.
					Assert.True(band.ImageValid && band.FirmwareVersion == latest + 1000 && band.Level == 5 && !band.Bootloader);
				}
				finally
				{
					// Runs after both passes, failed or not, so later code sees the server
					// offering the original latest version again.
					game.Run("firmware " + latest);
				}
			}
		}

		[Fact]
		public void TestScreenReadsAndSetsTheBand()
		{
			// Null prefs gives a new empty prefs file. The scene is DebugScenes.Dispatch with no
			// builder, which starts the band test GUI instead of the loader.
			GameHost game = Boot.Start(null, DebugScenes.Dispatch);
			game.Run("wait 1", "gui Bluetooth", "band " + Name + " 150 2", "wait 1", "gui Start Scan NEW", "wait 1", "gui " + Name, "wait 1", "gui Firmware Version");
			// The firmware-version request ends with the CRC line, so waiting for it means the
			// reply has arrived.
			Until(game, () => Gui().Contains("CRC16: "));
			// The value 3 is typed and then used for the enabled cells, which is read back below
			// as Cell Unlocked Settings: 3. The threshold prompt is opened and cancelled.
			game.Run("gui Others", "wait 1", "gui Set Mute Sound", "wait 1", "gui Set NB Enabled Cells", "type 3", "gui Use Value", "wait 1",
				"gui Set Activity Threshold", "wait 0.5", "gui Use Value", "gui Cancel", "wait 1",
				"gui Global Settings", "wait 1", "gui Request Activity", "wait 1",
				"gui Request Game Info", "wait 1", "gui Radio Power", "wait 1");
			string console = Gui();
			Assert.DoesNotContain("WRITING: ED", console); // the threshold prompt offers no value left from the last one
			// Each line is a reply the console must show for the requests made above, read from
			// the simulated band's 150 activity and 2 cells.
			foreach (string line in new[] { "CRC16: ", "Nordic SN: 0123456789ABCDEF", "Mute Setting: True", "Cell Unlocked Settings: 3", "Total Accumulated Activity Recorded: 150",
				"Number of Full Cells: 2", "Game Slot: LED_5", "RadioPower: -4 dBm", "WRITING: E2" })
			{
				Assert.Contains(line, console);
			}
			Assert.DoesNotContain("Firmware doesn't exist", console);
			// Set Mute Sound reached the simulated band itself, not only the console.
			Assert.True(Bands.Get(Name).Mute);
			Assert.DoesNotContain(Boot.Printed, l => l.StartsWith("band> write 04") || l.StartsWith("band> notify 05"));
		}
	}
}
