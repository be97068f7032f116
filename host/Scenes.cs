/*
 * The scenes and assets that Unity's scene files and Resources folder would hold, built in code in
 * their plainest working form (blank art): "00 - Loader" with the root Universe and the managers,
 * and the builders of the scenes the code loads.
 */
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
	public static class Scenes
	{
		public const string Loader = "00 - Loader";

		public static void Register()
		{
			Engine.RegisterScene(Loader, BuildLoader);
			Language.Register();
			World.Register();
			Track.Register();
			Items.Register();
			BandScenes.Register();
			DebugScenes.Register();
		}

		static void BuildLoader()
		{
			GameObject root = new GameObject("Universe");
			root.AddComponent<Universe>();
			foreach (System.Type manager in new[] {
				typeof(GameManager), typeof(Preloader), typeof(UpdateManager), typeof(OptionManager), typeof(EnergyManager),
				typeof(RewardManager), typeof(PlayerLevelManager), typeof(UIManager), typeof(LocalizationManager),
				typeof(UserManager), typeof(InventoryManager), typeof(StatsManager), typeof(ScoreManager), typeof(SocialManager),
				typeof(TimeManager), typeof(WebService), typeof(UDebug), typeof(Debugger), typeof(BonusManager),
				typeof(SportManager), typeof(RunAnalyticsManager), typeof(LevelGeneratorManager) })
			{
				Child(root, manager.Name).AddComponent(manager);
			}
			Child(root, "DebugShortcut").AddComponent<DisplayDebugAndDebugShortcut>().Debugger = root.transform.Find("Debugger").gameObject;
			Child(root, "VideoManager").AddComponent<VideoManager>();
			Child(root, "LoadingScene").AddComponent<LoadingScene>();
			GameObject bluetooth = Child(root, "Bluetooth");
			bluetooth.AddComponent<BluetoothClientManager>();
			ZenvivelBTClientManager band = bluetooth.AddComponent<ZenvivelBTClientManager>();
			band.FIRMWARE_SERVER = band.FIRMWARE_SERVER_TEST_APP = GameHost.FirmwareUrl;
			foreach (string unit in new[] { "day", "days", "hour", "hours", "minute", "minutes", "second", "seconds" })
			{
				TextID text = (TextID)typeof(StatsManager).GetField(unit).GetValue(root.GetComponentInChildren<StatsManager>());
				text.bundleID = "Time";
				text.id = unit;
			}
			Progression(root);
			Generator(root.GetComponentInChildren<LevelGeneratorManager>());
		}

		// The levels and the rewards: 26 levels (level i at 500 i^2 experience, one ability each at 1 to 5, 50 i sparks),
		// the spark prefab, the sync rewards and a week of daily rewards.
		static void Progression(GameObject root)
		{
			PlayerLevelManager levels = root.GetComponentInChildren<PlayerLevelManager>();
			levels.levels = new LevelCap[26];
			for (int i = 0; i < levels.levels.Length; i++)
			{
				levels.levels[i] = new LevelCap { experienceUnlock = 500 * i * i, unlockAbility = i >= 1 && i <= 5 ? (PlayerAbility)(1 << (i - 1)) : PlayerAbility.None };
				levels.levels[i].reward.sparks = 50 * i;
			}
			RewardManager rewards = root.GetComponentInChildren<RewardManager>();
			// A spark: the body that is thrown out, and under it the token that the player collects (Token moves its parent).
			rewards.spark = Assets.Prefab("Spark");
			rewards.spark.AddComponent<SphereCollider>();
			rewards.spark.AddComponent<Rigidbody>().isKinematic = true;
			rewards.spark.AddComponent<MakeDrop>();
			GameObject token = Assets.Prefab("Token");
			token.transform.parent = rewards.spark.transform;
			token.layer = Track.ItemLayer;
			token.AddComponent<SphereCollider>().isTrigger = true;
			token.AddComponent<Token>().collectFX = Assets.Prefab("SparkFX");
			rewards.bandReward.sparks = 20;
			rewards.firstSyncReward.sparks = 100;
			rewards.dailyRewards = new Reward[7];
			for (int i = 0; i < rewards.dailyRewards.Length; i++)
			{
				rewards.dailyRewards[i] = i == 6 ? new Reward { batteries = 1 } : new Reward { sparks = 25 * (i + 1) };
			}
		}

		// The track containers the generator loads (Track.cs registers them under Resources "Generator/").
		static void Generator(LevelGeneratorManager generator)
		{
			generator.tutorial.Containers.Add(new ContainerWrapper { Container = Track.Tutorial });
			generator.groups.Add(new ContainerGroup());
			generator.groups[0].Containers.Add(new ContainerWrapper { Container = Track.Container });
			generator.special.Container = Track.Special;
		}

		static GameObject Child(GameObject parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.parent = parent.transform;
			return child;
		}
	}
}
