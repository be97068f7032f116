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
			p.cameraBehaviour.Default = p.airCamera = Follow(camera, player);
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

		// The run's camera context: 6 m behind and 3 m above the player, looking ahead 15 degrees down.
		static CameraContext Follow(GameObject camera, GameObject player)
		{
			CameraGameObjectTarget spot = camera.AddComponent<CameraGameObjectTarget>();
			spot.Target = player;
			spot.Offset = new Vector3(0f, 3f, -6f);
			CameraValueTarget down = camera.AddComponent<CameraValueTarget>();
			down.Orientation = new Vector3(15f, 0f, 0f);
			CameraMultiTarget look = camera.AddComponent<CameraMultiTarget>();
			look.Targets.Add(spot);
			look.Targets.Add(down);
			CameraReferencePositionner positionner = camera.AddComponent<CameraReferencePositionner>();
			positionner.target = spot;
			CameraReferenceOrienter orienter = camera.AddComponent<CameraReferenceOrienter>();
			orienter.Target = look;
			return new CameraContext { PositionnerA = positionner, OrienterA = orienter };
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
