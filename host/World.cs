/*
 * The game world scene "01 - Game": the Player with its camera, the spawner objects, MenuCamera and the intro scene, as the scene file would hold them.
 */
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
	public static class World
	{
		public static void Register()
		{
			Engine.RegisterScene(Preloader.WORLD, Build);
		}

		static void Build()
		{
			BandScenes.Reward();
			GameObject camera = new GameObject("PlayerCamera");
			camera.AddComponent<Camera>();
			camera.tag = "MainCamera";
			camera.AddComponent<RenderCamFX>().skyCam = camera.camera;
			camera.AddComponent<CameraMouseDown>();
			GameObject player = new GameObject("Player");
			player.tag = "Player";
			player.layer = Track.PlayerLayer;
			player.AddComponent<CapsuleCollider>().center = Vector3.up;
			Player p = player.AddComponent<Player>();
			player.GetComponent<Rigidbody>().useGravity = false;
			p.stats = new[] { new PlayerStat(), new PlayerStat { isPower = true } };
			p.counterGravity = 5f;
			p.energyDistance = 3f;
			p.cameraBehaviour = camera.AddComponent<CameraBehaviour>();
			foreach (string spawner in new[] { "PlayerSpawner", "PlayerTutorialSpawner", "PlayerRespawn" })
				new GameObject(spawner);
			MenuCamera menu = new GameObject("MenuCamera").AddComponent<MenuCamera>();
			menu.introScene = Intro("Intro");
			menu.introTutorialScene = Intro("IntroTutorial");
			new GameObject("TheVoid").AddComponent<MeshRenderer>().gameObject.AddComponent<TheVoid>();
			CameraSky sky = new GameObject("Sky").AddComponent<CameraSky>();
			sky.EarthTransform = sky.SpaceTransform = sky.EarthRoot = sky.SkyCamera = sky.VisualEarth = sky.transform;
			sky.Boreal = new GameObject("Boreal");
			sky.Earth = new GameObject("Earth");
		}

		// An intro camera scene of one checkpoint and no clips: it ends as soon as it starts.
		static EvveRen.Scene.Scene Intro(string name)
		{
			EvveRen.Scene.Scene scene = new GameObject(name).AddComponent<EvveRen.Scene.Scene>();
			scene.CreateCheckpoint(0f);
			return scene;
		}
	}
}
