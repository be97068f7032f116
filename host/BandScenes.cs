/*
 * The band's scene objects, as the scene files would hold them: the band test scene that _Dispatch loads
 * (the test GUI with the Bluetooth managers it requires, its firmware server fields pointed at the stand-in),
 * and the reward screen of the world scene that a band sync shows.
 */
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
	public static class BandScenes
	{
		public const string TestScene = "ZenvivelBluetoothTestScene";

		public static void Register()
		{
			Engine.RegisterScene(TestScene, () =>
			{
				ZenvivelBTTestInterface test = new GameObject("ZenvivelBTTestInterface").AddComponent<ZenvivelBTTestInterface>();
				test.FIRMWARE_SERVER = test.FIRMWARE_SERVER_TEST_APP = GameHost.FirmwareUrl;
			});
		}

		// Reward/RewardScreen, inactive until BandSelectedScreen turns it on: its camera, the eight rewards it can show
		// (7: the battery with its liquid and glass) and the two points they move between.
		public static void Reward()
		{
			GameObject screen = new GameObject("RewardScreen");
			screen.transform.parent = new GameObject("Reward").transform;
			screen.SetActive(false);
			screen.AddComponent<Camera>();
			RewardScreen rewards = screen.AddComponent<RewardScreen>();
			rewards.StartPosition = new GameObject("Start").transform;
			rewards.FrontPosition = new GameObject("Front").transform;
			rewards.FrontPosition.position = Vector3.forward;
			rewards.StartPosition.parent = rewards.FrontPosition.parent = screen.transform;
			rewards.ShowRewardTime = rewards.ShowRewardTimeBattery = 1f;
			rewards.AnimationDamping = 0.1f;
			rewards.PossibleReward = new GameObject[8];
			for (int i = 0; i < rewards.PossibleReward.Length; i++)
			{
				rewards.PossibleReward[i] = Assets.Prefab("Reward" + i);
			}
			BaterieProgressBar battery = rewards.PossibleReward[7].AddComponent<BaterieProgressBar>();
			battery.Liquid = new GameObject("Liquid").transform;
			battery.Glass = new GameObject("Glass").transform;
			battery.Liquid.parent = battery.Glass.parent = battery.transform;
		}
	}
}
