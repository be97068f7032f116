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
			World.Register();
			Track.Register();
			Items.Register();
			BandScenes.Register();
			DebugScenes.Register();
		}

		static void BuildLoader()
		{
			GameObject root = new GameObject("Universe");
			root.SetActive(false);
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
			Child(root, "VideoManager").AddComponent<VideoManager>();
			Child(root, "LoadingScene").AddComponent<LoadingScene>();
			GameObject bluetooth = Child(root, "Bluetooth");
			bluetooth.AddComponent<BluetoothClientManager>();
			ZenvivelBTClientManager band = bluetooth.AddComponent<ZenvivelBTClientManager>();
			band.FIRMWARE_SERVER = band.FIRMWARE_SERVER_TEST_APP = GameHost.FirmwareUrl;
			bluetooth.AddComponent<BluetoothDFUManager>();
			root.SetActive(true);
		}

		static GameObject Child(GameObject parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.parent = parent.transform;
			return child;
		}
	}
}
