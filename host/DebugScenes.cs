/*
 * The debug build's scenes, as their scene files would hold them: "_Dispatch", its first scene (the
 * dispatch menu and the BACK button that stays through the test scenes), the test scenes it loads
 * besides the band's (Localytics; the purchase and game-services demos, whose scripts are not in
 * the source, empty), and the cannon mini-game "CannonGame".
 */
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
	public static class DebugScenes
	{
		public const string Dispatch = "_Dispatch", Cannon = "CannonGame";

		public static void Register()
		{
			Engine.RegisterScene(Dispatch, () =>
			{
				new GameObject("_Dispatch").AddComponent<_Dispatch>();
				new GameObject("BackButton").AddComponent<_BackToDispatch>();
			});
			Engine.RegisterScene("LocalyticsTestScene", () => new GameObject("LocalyticsUIManager").AddComponent<Prime31.LocalyticsUIManager>());
			Engine.RegisterScene("IAPAndroidTestScene", () => { });
			Engine.RegisterScene("PlayGameServicesDemoScene", () => { });
			Engine.RegisterScene(Cannon, BuildCannon);
			GameObject collectable = Assets.Prefab("Collectable");
			collectable.AddComponent<Collider2D>().isTrigger = true;
			collectable.AddComponent<MeshRenderer>();
			collectable.AddComponent<CannonReward>();
			Assets.Register("CannonGame/Prefabs/CannonGame/Collectable", collectable);
		}

		// A camera that follows the ball, the cannon under the screen centre, the ball in it, the
		// ground below, the score keeper and the spawner of one square of 2 x 2 collectables whose
		// right column is over the cannon (a collectable scores 1; 2 make medium, 5 high).
		static void BuildCannon()
		{
			GameObject camera = new GameObject("Camera");
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3(0f, 0f, -10f);
			camera.AddComponent<Camera>();
			CameraProjection follow = camera.AddComponent<CameraProjection>();
			follow.cameraFollowSpeed = follow.cameraFollowDistance = 10f;
			GameObject cannon = Box("Cannon", Vector3.zero);
			Cannon c = cannon.AddComponent<Cannon>();
			c.cannonForce = 1500f;
			c.energyFactor = 50f;
			c.cannonAngle = 0.5f;
			GameObject ball = Box("CannonBall", new Vector3(0f, 0f, 1f));
			ball.AddComponent<Rigidbody2D>().isKinematic = true;
			ball.AddComponent<CannonBall>();
			Box("Ground", new Vector3(0f, -3f, 0f)).tag = "ground";
			CannonScoreManager score = new GameObject("CannonScoreManager").AddComponent<CannonScoreManager>();
			score.mediumScoreLimit = 2f;
			score.highScoreLimit = 5f;
			SpawnManager spawn = new GameObject("SpawnManager").AddComponent<SpawnManager>();
			spawn.numberOfSquares = 1f;
			spawn.squareSize = 2f;
			spawn.HalfLevelWidth = 1.5f;
		}

		static GameObject Box(string name, Vector3 position)
		{
			GameObject box = new GameObject(name);
			box.tag = name;
			box.transform.position = position;
			box.AddComponent<Collider2D>();
			return box;
		}
	}
}
