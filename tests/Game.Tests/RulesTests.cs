/*
 * The rules the jobs rest on: the player's state machine, experience to level, the band sync's
 * energy, the hex codec of the band's packets, and the profile's JSON read back as it was written.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class RulesTests
	{
		class Probe : State
		{
			readonly string name;
			readonly List<string> log;
			public State then;

			public Probe(StateMachine machine, string name, List<string> log) : base(machine)
			{
				this.name = name;
				this.log = log;
			}

			static string Name(State s) { return s == null ? "" : ((Probe)s).name; }

			public override void Constructor()
			{
				log.Add(name + "+" + Name(Machine.PreviousState));
				State next = then;
				then = null;
				if (next != null)
					Machine.SwitchState(next);
			}

			public override void Destructor() { log.Add(name + "-" + Name(Machine.NextState)); }

			public override void Update() { log.Add(name + "."); }
		}

		class Jump : Probe
		{
			public Jump(StateMachine machine, string name, List<string> log) : base(machine, name, log) { }
		}

		static T Make<T>() where T : ManagerBase
		{
			T manager = new GameObject(typeof(T).Name).AddComponent<T>();
			manager.Deserialize();
			return manager;
		}

		// The player's states read NextState in Destructor and PreviousState in Constructor, switch
		// again from Constructor or back to PreviousState, lock the machine and ask by base type.
		[Fact]
		public void StateMachineSwitchesInOrderHonoursLockAndBaseTypes()
		{
			List<string> log = new List<string>();
			StateMachine m = new StateMachine(null);
			Probe a = new Probe(m, "a", log), c = new Probe(m, "c", log), e = new Probe(m, "e", log), f = new Probe(m, "f", log);
			Jump b = new Jump(m, "b", log);

			m.SwitchState(a);
			Assert.True(m.IsInState(typeof(Probe)));
			Assert.False(m.IsInState(typeof(Jump)));
			m.SwitchState(b);
			Assert.True(m.IsInState(typeof(Probe)));
			Assert.Equal(new[] { "a+", "a-b", "b+a" }, log);
			Assert.Same(a, m.PreviousState);

			log.Clear();
			m.Locked = true;
			m.SwitchState(c);
			Assert.Same(b, m.CurrentState);
			m.ForceSwitchState(c);
			m.SwitchState(m.PreviousState);
			e.then = f;
			m.SwitchState(e);
			Assert.Equal(new[] { "b-c", "c+b", "c-b", "b+c", "b-e", "e+b", "e-f", "f+e" }, log);
			Assert.Same(f, m.CurrentState);
			Assert.Same(e, m.PreviousState);

			log.Clear();
			m.ReloadState();
			m.Update();
			Assert.Equal(new[] { "f-f", "f+e", "f." }, log);
			Assert.Same(f, m.CurrentState);
		}

		static PlayerLevelManager Levels()
		{
			Engine.Reset();
			Make<UserManager>();
			Make<EnergyManager>();
			PlayerLevelManager levels = Make<PlayerLevelManager>();
			levels.levels = new[]
			{
				new LevelCap { experienceUnlock = 0 },
				new LevelCap { experienceUnlock = 100, unlockAbility = PlayerAbility.Dash, reward = new Reward { batteries = 2 } },
				new LevelCap { experienceUnlock = 250, unlockAbility = PlayerAbility.Hop, reward = new Reward { energy = 30 } },
				new LevelCap { experienceUnlock = 400, unlockAbility = PlayerAbility.Slam },
			};
			return levels;
		}

		// A profile's total experience gives the level whose threshold it reached and every ability
		// unlocked up to it; the core bar is the share of the way to the next threshold.
		[Fact]
		public void ExperienceGivesTheLevelReachedAndItsAbilities()
		{
			PlayerLevelManager levels = Levels();
			levels.SetExperience(99);
			Assert.Equal((0, PlayerAbility.None), (levels.PlayerLevel, levels.abilities));
			levels.SetExperience(100);
			Assert.Equal((1, PlayerAbility.Dash), (levels.PlayerLevel, levels.abilities));
			Assert.Equal(0.5f, levels.PercentageAtLevel(175, 1), 3);
			Assert.Equal(1f, levels.PercentageAtLevel(5000, 3), 3);
			levels.SetExperience(130);
			Assert.Equal(0.2f, levels.PercentageToNextLevel, 3);
			Assert.Same(levels.levels[2], levels.NextLevel);
		}

		// A run's score goes in up to the next threshold at most: that level is reached and rewarded
		// and the rest comes back for the next level-up; at the last level nothing comes back.
		[Fact]
		public void AddExperienceStopsAtEachLevelAndReturnsTheRest()
		{
			PlayerLevelManager levels = Levels();
			levels.SetExperience(50);
			Assert.Equal(0, levels.AddExperience(30));
			Assert.False(levels.HaveLevelUp);
			Assert.Equal(0.8f, levels.PercentageToNextLevel, 3);

			Assert.Equal(80, levels.AddExperience(100));
			Assert.True(levels.HaveLevelUp);
			Assert.Equal(1, levels.PlayerLevel);
			Assert.Equal(PlayerAbility.Dash, levels.abilities);
			Assert.Equal(2, Manager<UserManager>.Instance.BatteriesInGame);
			Assert.Equal(0, levels.AddExperience(80));
			Assert.False(levels.HaveLevelUp);
			Assert.Equal(1, levels.PlayerLevel);

			Assert.Equal(100, levels.AddExperience(170));
			Assert.Equal(2, levels.PlayerLevel);
			Assert.Equal(30f, Manager<EnergyManager>.Instance.Energy);
			Assert.Equal(0, levels.AddExperience(150));
			Assert.True(levels.HaveLevelUp);
			Assert.Equal(3, levels.PlayerLevel);
			Assert.Equal(PlayerAbility.Dash | PlayerAbility.Hop | PlayerAbility.Slam, levels.abilities);
			Assert.Equal(0, levels.AddExperience(1000));
			Assert.False(levels.HaveLevelUp);
			Assert.Equal(3, levels.PlayerLevel);
		}

		// The band's energy (total + full cells x activity per cell) splits back into full cells,
		// each a battery, and the rest, which charges the battery in proportion and overflows into
		// one more battery; OnChanged gives each change of Energy, a profile load raises none.
		[Fact]
		public void SyncEnergyTurnsCellsIntoBatteriesAndTheRestIntoCharge()
		{
			Engine.Reset();
			UserManager user = Make<UserManager>();
			EnergyManager energy = Make<EnergyManager>();
			List<float> changes = new List<float>();
			energy.OnChanged += (sender, delta) => changes.Add(delta);
			energy.LoadEnergy(550f);

			float rest = -1f;
			int cells = -1;
			energy.SyncEnergy(250 + 1 * 500, ref rest, ref cells, 500);
			Assert.Equal(1, cells);
			Assert.Equal(250f, rest);
			Assert.Equal(2, user.BatteriesInGame);
			Assert.Equal(50f, energy.Energy);

			energy.BatteryUsed();
			Assert.Equal(energy.maxEnergy, energy.Energy);
			Assert.Equal(new[] { -500f, 950f }, changes);
		}

		// The band's packets that the band test screen's console does not show: a game record's
		// little-endian numbers and bit fields, and a positive radio power in sign-magnitude dBm.
		[Fact]
		public void BandPacketsDecodeLittleEndian()
		{
			// Game record: time 100 with the win bit (bit 15), activity 500 with 3 players (bits 13-15).
			ZenvivelBTGameRecordingLog record = new ZenvivelBTGameRecordingLog("020302" + "6480" + "F461");
			Assert.Equal(100, record.timeStamp);
			Assert.True(record.winFlag);
			Assert.Equal(500, record.totalActivityRecorded);
			Assert.Equal(3, record.numberOfPlayersInGame);

			Assert.Equal(4, new ZenvivelBTRadioPower("04").radioPowerValue);
		}

		// The phone's requests as the game writes them: type, chunk id, then upper-case hex values,
		// multi-byte ones little-endian (the sample session's mute and read-activity requests too).
		[Fact]
		public void BandRequestsEncodeUpperCaseLittleEndian()
		{
			Assert.Equal("E40200", ZenvivelBTWriteMethods.muteSoundRequest(false, 2));
			Assert.Equal("0703", ZenvivelBTWriteMethods.readActivityRequest(3));
			Assert.Equal("E70AE8030000", ZenvivelBTWriteMethods.cellsActivityRequest(1000, 10));
			Assert.Equal("E8FF78563412", ZenvivelBTWriteMethods.setMasterAccountRequest(0x12345678, 255));
			Assert.Equal("00050201AB00CDAB", ZenvivelBTWriteMethods.gameParamRequest(ZenvivelBTGameSlot.GameSlotLED.LED_3, ZenvivelBTGameSlot.GameType.BERSERKER, 0xAB, 0xABCD, 5));
			Assert.Equal("E00CAB34167200", ZenvivelBTWriteMethods.DFUModeRequest(12));
		}

		// The profile as Preference saves it (ObjectWrapper values inside the profile's JSON) reads
		// back with each value of the type it was written with; members a class no longer has are
		// skipped.
		[Fact]
		public void ProfileJsonReadsBackWhatItWrote()
		{
			Profile profile = new Profile("1000");
			profile.SetValue("CURRENCY", new UserManager.UserData(120, 450, 3, 2));
			profile.SetValue("ORDERNUMBER", 7);
			ItemStateDepot depot = new ItemStateDepot();
			depot.states.Add(new ItemState { id = new byte[] { 1, 200, 255 }, unlocked = true, owned = true, quantity = 4 });
			profile.SetValue("ItemStateDepot", depot);

			Profile back = Profile.FromJSon(profile.ToJSon());
			Assert.Equal("1000", back.ID);
			Assert.Equal(profile.TimeStamp.ToString("s"), back.TimeStamp.ToString("s"));
			UserManager.UserData data = back.GetValue<UserManager.UserData>("CURRENCY");
			Assert.Equal(new[] { 120, 450, 3, 2 }, new[] { data.sparks, data.energy, data.batteries, data.fullBatteries });
			Assert.Equal(7, back.GetValue<int>("ORDERNUMBER"));
			ItemState state = Assert.Single(back.GetValue<ItemStateDepot>("ItemStateDepot").states);
			Assert.Equal(new byte[] { 1, 200, 255 }, state.id);
			Assert.True(state.unlocked && state.owned && !state.equiped);
			Assert.Equal(4, state.quantity);

			back.Dictionary["CURRENCY"].data = "{\"sparks\":5,\"gems\":9,\"energy\":6}";
			data = Profile.FromJSon(back.ToJSon()).GetValue<UserManager.UserData>("CURRENCY");
			Assert.Equal(new[] { 5, 6 }, new[] { data.sparks, data.energy });
		}
	}
}
