/*
 * The run: from home through the track of Host.Track (tokens, boost pad, trampoline, crate, tokens, hurdle,
 * target, portal, wall, 50 m apart) to the score screen, driven by Flash's calls and the touch screen.
 */
using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each test starts a run from home with Boot, moves the player with frames, touches and Flash
	/// calls, and reads the player, managers and printed lines. The obstacles are placed along z by
	/// the track, so the target z values pick which one has been reached.
	/// </summary>
	public class RunTests
	{
		// Home, then the run started from it; abilities and batteries as the profile would hold them.
		static GameHost Run(string prefs = null, int batteries = 0, PlayerAbility abilities = PlayerAbility.None)
		{
			// A null prefs gives a returning player with a new profile file.
			GameHost game = Boot.Home(prefs ?? Boot.Returning());
			// Set after boot, since the boot loads the profile's values first.
			Manager<UserManager>.Instance.BatteriesInGame = batteries;
			Manager<PlayerLevelManager>.Instance.abilities = abilities;
			game.Run("flash HomeScreen RunButtonClicked");
			return game;
		}

		// Frames until the player has run to z or died (for at most 30 s).
		static void To(GameHost game, float z)
		{
			// Also stops when the player dies, so callers check Alive or state, not only the
			// position.
			for (int i = 0; i < 900 && Player.Instance.transform.position.z < z && Player.Instance.Alive; i++)
			{
				game.Frames(1);
			}
		}

		// Home with the pet equipped (its cooldown runs from then), the run up to z, and a touch on the pet.
		static GameHost PetRun(string pet, float z)
		{
			GameHost game = Boot.Home(Boot.Returning());
			Manager<InventoryManager>.Instance.EquipItem(pet);
			game.Run("wait 2", "flash HomeScreen RunButtonClicked");
			To(game, z);
			// The first touch is made once z is reached, inside the run.
			TouchPet(game);
			return game;
		}

		// A tap where an equipped pet shows in a run, the camera following the player.
		static void TouchPet(GameHost game)
		{
			game.Run("tap 320 832", "wait 0.1");
		}

		static string[] Printed(string start)
		{
			// Adds the flash prefix and takes a copy under the lock.
			lock (Boot.Printed) { return Boot.Printed.Where(l => l.StartsWith("flash> " + start)).ToArray(); }
		}

		static StatsManager Stats { get { return Manager<StatsManager>.Instance; } }

		[Fact]
		public void RunStartsAndTheTrackFollowsThePlayer()
		{
			GameHost game = Run();
			LevelGeneratorManager generator = Manager<LevelGeneratorManager>.Instance;
			// The first section is kept to check later that it was removed.
			GameObject first = generator.CurrentSection.gameObject;
			game.Run("wait 1");
			Assert.Equal(typeof(PlayerRunState), Player.Instance.CurrentState);
			Assert.Single(Printed("showPrompt IngameHudScreen "));
			// Takes the last word of each distance line and drops the zero readings.
			int[] distances = Printed("IngameHudScreen setDistance ").Select(l => int.Parse(l.Split(' ').Last())).Where(d => d > 0).ToArray();
			// The last distance is over 20, and the distances never go down: each pair of
			// neighbours from Zip is non-decreasing.
			Assert.True(distances.Last() > 20 && distances.Zip(distances.Skip(1), (a, b) => a <= b).All(up => up));
			// The camera stays exactly 3 up and 6 behind the player, before and after the pause.
			Assert.True(Camera.main.transform.position - Player.Instance.transform.position == new Vector3(0f, 3f, -6f));
			game.Run("flash IngameHudScreen PauseButtonClicked", "wait 0.5", "flash PauseScreen ResumeButtonClicked", "flash IngameHudScreen ResumeGame", "wait 1");
			Assert.True(Camera.main.transform.position - Player.Instance.transform.position == new Vector3(0f, 3f, -6f));
			To(game, 160f);
			game.Run("wait 5.5");
			// A destroyed object tests false through UnityEngine.Object's bool conversion, so the
			// first section is gone.
			Assert.False(first);
			Assert.Equal(6, generator.CurrentBranch.sections.Count);
			for (int i = 1; i < 6; i++)
			{
				// Each section starts where the previous section's path ends at t = 1.
				Assert.Equal(generator.CurrentBranch.sections[i - 1].path.Evaluate(1f), generator.CurrentBranch.sections[i].gameObject.transform.position);
			}
			Assert.Equal(Player.Instance.TotalDistance, Manager<ScoreManager>.Instance.Distance);
			// The score's distance is within 3 percent below the player's z.
			Assert.InRange(Manager<ScoreManager>.Instance.Distance, Player.Instance.transform.position.z * 0.97f, Player.Instance.transform.position.z);
		}

		[Fact]
		public void SwipesJumpSlamAndDashOnTheTrack()
		{
			GameHost game = Run(abilities: PlayerAbility.All);
			game.Run("wait 0.5", "swipe up", "wait 0.5", "swipe down", "wait 0.5");
			// Up and down each count once, and no dash has happened yet.
			Assert.Equal((1, 1, 0), (Stats.Jump, Stats.Slam, Stats.Dash));
			game.Run("swipe right", "wait 1");
			Assert.Equal(1, Stats.Dash);
			// After the dash the player is within 0.01 of the side lane, back on the ground and
			// running.
			Assert.InRange(Player.Instance.transform.position.x, Track.Lane - 0.01f, Track.Lane);
			Assert.Equal(0f, Player.Instance.transform.position.y);
			Assert.Equal(typeof(PlayerRunState), Player.Instance.CurrentState);
		}

		[Fact]
		public void TokensAddSparksToTheRun()
		{
			GameHost game = Run();
			To(game, 50f);
			// The 7 tokens before 50 m count in the run's sparks, the profile's sparks and the
			// stats alike.
			Assert.Equal((7, 7, 7), (Manager<ScoreManager>.Instance.Sparks, Manager<UserManager>.Instance.Sparks, Stats.Spark));
			Assert.Equal("flash> IngameHudScreen setSparks 7", Printed("IngameHudScreen setSparks ").Last());
		}

		[Fact]
		public void PadsAndObstaclesActOnThePlayer()
		{
			GameHost game = Run();
			To(game, 80f);
			// The pad has boosted the player by 80 m.
			Assert.True(Player.Instance.Boosted);
			To(game, 200f);
			Assert.Equal(1, Stats.Boost);
			Assert.NotEqual(0, Stats.Jump);
			// The only weak obstacle, the crate, is destroyed by 200 m.
			Assert.True(UnityEngine.Object.FindObjectsOfType<Obstacle>().Single(o => o.strength == ObstacleStrength.Weak).Destroyed);
			To(game, 300f);
			// The hurdle gives one stumble, not a death.
			Assert.Equal(1, Stats.Stumble);
			Assert.True(Player.Instance.Alive);
		}

		[Fact]
		public void BatteryStartsPowerMode()
		{
			GameHost game = Run(batteries: 1);
			game.Run("wait 0.3", "flash IngameHudScreen BatteryButtonClicked", "wait 0.5");
			// The battery slows time down.
			Assert.InRange(Time.timeScale, 0.35f, 0.99f);
			Assert.Equal(0, Manager<UserManager>.Instance.BatteriesInGame);
			Assert.InRange(Manager<EnergyManager>.Instance.Energy, 900f, 1000f); // full, less the few metres run since
			game.Run("wait 2.4");
			Assert.InRange(Time.timeScale, 0.4f, 0.99f); // easing back from the slow motion
			game.Run("wait 1.6");
			// About 4 s after the battery, the player is on stat 1 and powered, at normal speed.
			Assert.Equal((1, true, 1f), (Player.Instance.StatIndex, Player.Instance.Powered, Time.timeScale));
			Assert.Same(Player.Instance.stats[1], Player.Instance.Stat);
			To(game, 250f);
			// By 250 m the run expects 7 + 2 × 7 = 21 sparks, with power mode still on.
			Assert.Equal(7 + 2 * 7, Manager<ScoreManager>.Instance.Sparks);
			Assert.True(Manager<EnergyManager>.Instance.Energy < 1000f);
			To(game, 380f); // 1000 energy at 3 a metre lasts about 333 m
			// Once the energy runs out the player is back on stat 0.
			Assert.Equal((0, 0f), (Player.Instance.StatIndex, Manager<EnergyManager>.Instance.Energy));
		}

		[Fact]
		public void DeathEndsTheRunWithItsScoreSaved()
		{
			string prefs = Boot.Returning();
			GameHost game = Run(prefs);
			To(game, 430f);
			game.Run("wait 3");
			// The expected score is the 14 sparks of the two token groups plus the whole metres
			// run.
			int distance = (int)Manager<ScoreManager>.Instance.Distance, score = 14 + distance;
			Assert.Single(Printed("showView ScoreScreen "));
			string[] data = Printed("ScoreScreen SetScoreData ").Single().Split(' ');
			// Fields 6 to 12 of the score data, each cut at the decimal point. The sparks come
			// first, then distance and the total.
			Assert.Equal(new[] { "14", "0", "0", distance.ToString(), "1", "1", score.ToString() }, data.Skip(6).Take(7).Select(v => v.Split('.')[0]));
			Assert.Equal((score, distance, 1), (Stats.BestScore, Stats.BestDistance, Stats.GameOver));
			game.Run("wait 1");
			Boot.Home(prefs);
			Assert.Equal((score, distance, 1, 14), (Stats.BestScore, Stats.TotalDistance, Stats.GameOver, Manager<UserManager>.Instance.Sparks));
			// The saved progress is the score over 500.
			Assert.Equal(score / 500f, Manager<PlayerLevelManager>.Instance.PercentageToNextLevel);
		}

		[Fact]
		public void ABatteryRevivesAfterDeath()
		{
			GameHost game = Run(batteries: 1, abilities: PlayerAbility.All);
			To(game, 430f);
			game.Run("wait 1");
			// Dying with a battery offers the revive once.
			Assert.Single(Printed("IngameHudScreen showRevive "));
			game.Run("flash IngameHudScreen UseRevive", "wait 2");
			// Reviving uses the battery, counts one resurrect and puts the player back in the run
			// state.
			Assert.Equal((true, typeof(PlayerRunState), 0, 1), (Player.Instance.Alive, Player.Instance.CurrentState, Manager<UserManager>.Instance.BatteriesInGame, Stats.Resurrect));
			game.Run("wait 5");
			// No score screen follows the revived death.
			Assert.Empty(Printed("showView ScoreScreen "));
		}

		[Fact]
		public void PauseResumeRestartAndQuit()
		{
			GameHost game = Run();
			game.Run("wait 1", "flash IngameHudScreen PauseButtonClicked", "wait 0.1");
			float z = Player.Instance.transform.position.z;
			game.Run("wait 1", "flash PauseScreen ResumeButtonClicked", "wait 1");
			// Resuming only starts the countdown, so the player has not moved.
			Assert.Equal(z, Player.Instance.transform.position.z);
			Assert.Single(Printed("IngameHudScreen playCountDown"));
			game.Run("flash IngameHudScreen ResumeGame", "wait 1");
			// After ResumeGame the player covers more than 20 m in a second.
			Assert.True(Player.Instance.transform.position.z > z + 20f);
			game.Run("flash IngameHudScreen PauseButtonClicked", "wait 0.1", "flash PauseScreen RestartButtonClicked", "wait 0.1", "flash QuitGameScreen OkButtonClicked", "wait 1");
			// Restart puts the player back near the start, running.
			Assert.InRange(Player.Instance.transform.position.z, 5f, 40f);
			Assert.Equal(typeof(PlayerRunState), Player.Instance.CurrentState);
			game.Run("flash IngameHudScreen PauseButtonClicked", "wait 0.1", "flash PauseScreen QuitButtonClicked", "wait 0.1", "flash QuitGameScreen OkButtonClicked", "wait 1");
			Assert.Equal(typeof(PlayerSpawnState), Player.Instance.CurrentState);
			Assert.Contains("HomeScreen", BSFManager.Instance.Views.Values);
			Assert.DoesNotContain("IngameHudScreen", BSFManager.Instance.Views.Values);
			// Quitting leaves the pause off and time at normal speed.
			Assert.Equal((false, 1f), (Manager<GameManager>.Instance.Pause, Time.timeScale));
		}

		[Fact]
		public void DoubleTapThrowsABallAtTheTarget()
		{
			GameHost game = Boot.Home(Boot.Returning());
			Manager<InventoryManager>.Instance.EquipItem(Items.PROJECTILE);
			game.Run("wait 0.1", "flash HomeScreen RunButtonClicked");
			To(game, 305f);
			Targetable target = Player.Instance.Target;
			// The target stands at 345 m, 3 up in the middle lane.
			Assert.Equal(new Vector3(0f, 3f, 345f), target.transform.position);
			game.Run("doubletap", "wait 0.2");
			// Just after the double tap, the only kinematic ball is held in the right hand.
			Assert.Equal(Player.Instance.FindBone("hand_R"), UnityEngine.Object.FindObjectsOfType<Projectile>().Single(b => b.rigidbody.isKinematic).transform.parent);
			game.Run("wait 0.4");
			Assert.True(target.used);
			Assert.Equal(1, Stats.Shoot);
			Projectile ball = UnityEngine.Object.FindObjectsOfType<Projectile>().Single(b => !b.rigidbody.isKinematic);
			// The thrown ball is detached from the hand and falls under physics.
			Assert.Null(ball.transform.parent);
			float far = (target.Target - ball.transform.position).magnitude;
			game.Run("wait 0.2");
			// In 0.2 s the ball closes in on the target by at least 5.
			Assert.InRange((target.Target - ball.transform.position).magnitude, 0f, far - 5f);
		}

		[Fact]
		public void APortalLeadsToTheWarpZoneAndDeathThereLeadsBack()
		{
			GameHost game = Run(abilities: PlayerAbility.All);
			To(game, 340f);
			game.Run("swipe right", "wait 3");
			LevelGeneratorManager generator = Manager<LevelGeneratorManager>.Instance;
			Portal portal = generator.Portal;
			// About 3 s after the swipe into the portal, the player is in the warp zone, high
			// above the track.
			Assert.True(generator.InSpecial && Player.Instance.transform.position.y > 450f);
			game.Run("wait 4");
			Assert.False(generator.InSpecial);
			// Dying in the warp zone counts as one resurrect and returns the player running.
			Assert.Equal((true, typeof(PlayerRunState), 1), (Player.Instance.Alive, Player.Instance.CurrentState, Stats.Resurrect));
			// Back on the track between the portal's exit and 600 m, on the ground.
			Assert.InRange(Player.Instance.transform.position.z, portal.transform.TransformPoint(portal.exit).z, 600f);
			Assert.Equal(0f, Player.Instance.transform.position.y);
		}

		[Fact]
		public void ScoreScreenButtonsLeadOn()
		{
			string prefs = Boot.Returning();
			GameHost game = Run(prefs);
			To(game, 430f);
			game.Run("wait 3", "flash ScoreScreen StatsButtonClicked", "wait 0.1");
			Assert.Single(Printed("showPrompt StatsScreen "));
			// The stats screen already includes this run's game over.
			Assert.Single(Printed("StatsScreen setStat SingleStatData{label:Game overs, value:1}")); // the stats after this run
			// The booster quantity is saved so the reboot at the end can show it was spent.
			BoosterBase.data.currentState.quantity = 1;
			Manager<InventoryManager>.Instance.SaveStates();
			Guid booster = BoosterBase.data.ID;
			Assert.Equal(0, Manager<PlayerLevelManager>.Instance.PlayerLevel);
			game.Run("flash ScoreScreen UseScoreBooster", "flash ScoreScreen OnRetry", "wait 2");
			// Using the booster before the retry spends it and raises the level from 0 to 1.
			Assert.Equal((0, 1), (BoosterBase.data.currentState.quantity, Manager<PlayerLevelManager>.Instance.PlayerLevel));
			Assert.Equal(typeof(PlayerRunState), Player.Instance.CurrentState);
			Assert.Equal(2, Printed("showPrompt IngameHudScreen ").Length);
			To(game, 430f);
			game.Run("wait 3", "flash ScoreScreen OnLockerClick", "wait 1");
			Assert.Contains("EquipScreen", BSFManager.Instance.Views.Values);
			game.Run("flash EquipScreen HomeButtonClicked", "wait 0.1", "flash HomeScreen RunButtonClicked");
			To(game, 430f);
			game.Run("wait 3", "flash ScoreScreen OnHomeClick", "wait 1");
			// Three runs ended on the wall, so there are three game overs.
			Assert.Equal((typeof(PlayerSpawnState), 3), (Player.Instance.CurrentState, Stats.GameOver));
			Assert.Contains("HomeScreen", BSFManager.Instance.Views.Values);

			Boot.Home(prefs);
			Assert.Equal(0, Manager<InventoryManager>.Instance.GetItem(booster.ToString()).currentState.quantity);
		}

		[Fact]
		public void EquippedMagnetDoubleJumpHeadStartAndPetsAct()
		{
			GameHost game = Boot.Home(Boot.Returning());
			Manager<InventoryManager>.Instance.EquipItem(Items.SKILL);
			Manager<InventoryManager>.Instance.EquipItem(Items.JUMP);
			Manager<PlayerLevelManager>.Instance.abilities = PlayerAbility.All;
			// The swipe moves the player to the side lane before the first tokens.
			game.Run("wait 0.1", "flash HomeScreen RunButtonClicked", "wait 0.1", "swipe right");
			To(game, 45f);
			// In the side lane, all 7 tokens are still collected.
			Assert.Equal((Track.Lane, 7), (Player.Instance.transform.position.x, Manager<ScoreManager>.Instance.Sparks));
			game.Run("swipe up", "wait 0.4", "swipe up", "wait 0.2");
			// A second swipe up in the air is a ninja hop.
			Assert.Equal((typeof(PlayerHopState), 1), (Player.Instance.CurrentState, Stats.Hop[(int)HopType.Ninja]));

			game = Run(batteries: 1, abilities: PlayerAbility.All);
			game.Run("wait 0.1", "flash IngameHudScreen UseHeadStart", "wait 0.1");
			float z = Player.Instance.transform.position.z;
			game.Run("wait 1");
			// The head start spends the battery and counts once in the comet stat.
			Assert.Equal((typeof(PlayerHeadStartState), 1, 0), (Player.Instance.CurrentState, Stats.Comet, Manager<UserManager>.Instance.BatteriesInGame));
			// In one second the head start covers 55 to 65 m.
			Assert.InRange(Player.Instance.transform.position.z - z, 55f, 65f);
			game.Run("wait 9"); // through the trampoline the head start meets
			Assert.True(Player.Instance.Alive && Player.Instance.transform.position.z > 300f);

			// A touched pet uses its skill (a blast, a boost without harm, slow motion); a second touch inside its cooldown does nothing.
			game = PetRun(Items.DRAGON, 165f);
			Obstacle[] obstacles = UnityEngine.Object.FindObjectsOfType<Obstacle>();
			// Read after the first touch at 165 m. The dragon's blast has destroyed the crate.
			bool crate = obstacles.Single(o => o.strength == ObstacleStrength.Weak).Destroyed;
			To(game, 265f);
			TouchPet(game);
			Assert.Equal((true, false), (crate, obstacles.Single(o => o.strength == ObstacleStrength.Strong).Destroyed));
			game = PetRun(Items.FANBOT, 200f);
			TouchPet(game);
			Assert.Equal((true, true, 2), (Player.Instance.Boosted, Manager<GameManager>.Instance.invincible, Stats.Boost)); // the pad's boost and the pet's
			// The floor's collider stays enabled under the pet's boost.
			BoxCollider floor = ((FakirFloorBehavior)UnityEngine.Object.FindObjectOfType(typeof(FakirFloorBehavior))).transform.parent.GetComponent<BoxCollider>();
			Assert.True(floor.enabled);
			Manager<UserManager>.Instance.BatteriesInGame = 1;
			game.Run("flash IngameHudScreen BatteryButtonClicked", "wait 5"); // power mode remakes the pet inside its boost
			Assert.Equal((true, false), (Player.Instance.Powered, Manager<GameManager>.Instance.invincible));
			PetRun(Items.MUSHROOM, 200f);
			// The mushroom's touch slows time down.
			Assert.InRange(Time.timeScale, 0.5f, 0.99f);
		}

		[Fact]
		public void ABonusSetsTheEnergyMultiplierInsideItsDates()
		{
			// The bonus ends an hour from now on the first pass and ended an hour ago on the
			// second.
			foreach (int hours in new[] { 1, -1 })
			{
				GameHost game = Boot.Start(Boot.Returning());
				// Registered after the start but before the waits, so the manager picks it up
				// within the 5.5 s.
				UnityEngine.StandIn.Assets.Register("Bonus/Today", new EnergyBonus { Start = DateTime.Now.AddHours(-2), Stop = DateTime.Now.AddHours(hours), energyMultiplier = 3f });
				game.Run("wait 5.5");
				// Inside its dates the bonus sets the multiplier to 3; otherwise it stays at 1.
				Assert.Equal(hours > 0 ? 3f : 1f, Manager<EnergyManager>.Instance.multiplier);
			}
		}
	}
}
