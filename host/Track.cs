/*
 * The level generator's data under Resources "Generator/": containers of plain straight track sections, and the gameplay
 * patterns (GPI) placed on them by label. In the run ("Main") the section of each spawn index is fixed, so a run meets,
 * 50 m apart from the start (Run): tokens, a boost pad, a trampoline, a crate, tokens, a hurdle, a target, a portal (right
 * lane), a wall (middle lane), then tokens only. The warp zone ("Special") ends in a wall across the road.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
	public static class Track
	{
		// Registered containers: Container (the run), Tutorial (the tutorial run), Special (the warp zone behind a portal).
		public const string Container = "Main", Tutorial = "Tutorial", Special = "Special";
		// The player and the gameplay items sit on layers outside the player's ground ray mask (layers 0, 14, 18).
		public const int PlayerLayer = 8, ItemLayer = 9;
		public const float Length = 50f, Width = 8f, Lane = 2.5f;
		public static readonly string[] Run = { "Tokens", "Boost", "Trampoline", "Crate", "Tokens", "Hurdle", "Target", "Portal", "Wall" };

		public static void Register()
		{
			List<GameObject> patterns = new List<GameObject>();
			GameObject tokens = Pattern("Tokens", patterns), fx = Assets.Prefab("TokenFX");
			for (int i = 0; i < 7; i++)
			{
				AddToken(tokens, new Vector3(0f, 0f, 10f + 5f * i), fx);
			}
			Box(Pattern("Boost", patterns), "Pad", new Vector3(0f, 0.25f, 25f), new Vector3(Width, 0.5f, 2f), true).tag = "Boost";
			// With the Player's counter-gravity of 5, a rise of 20 m/s under a gravity of 10 tops near 4 m (a swipe-up jump: 2 m),
			// at the run's top speed of 30 m/s.
			Trampoline trampoline = Box(Pattern("Trampoline", patterns), "Pad", new Vector3(0f, 0.25f, 25f), new Vector3(Width, 0.5f, 2f), true).AddComponent<Trampoline>();
			trampoline.followRoad = true;
			trampoline.impulse = 20f;
			trampoline.speed = 30f;
			trampoline.gravity = 10f;
			Obstacle(Pattern("Crate", patterns), Vector3.one, ObstacleStrength.Weak);
			Obstacle(Pattern("Hurdle", patterns), new Vector3(2f * Lane, 1f, 1f), ObstacleStrength.Strong);
			Box(Pattern("Target", patterns), "Target", new Vector3(0f, 3f, 45f), Vector3.one, true).AddComponent<Targetable>();
			Box(Pattern("Portal", patterns), "Portal", new Vector3(Lane, 1.5f, 25f), new Vector3(2f, 3f, 1f), true).AddComponent<Portal>().exit = new Vector3(0f, 0f, 10f);
			Box(Pattern("Wall", patterns), "Wall", new Vector3(0f, 2f, 25f), new Vector3(2f * Lane - 2f, 3f, 1f), false);

			GeneratorContainer main = Generator(patterns);
			for (int i = 0; i <= Run.Length; i++)
			{
				string label = i < Run.Length ? Run[i] : Run[0];
				main.LevelDifficulties.Add(Difficulty(label, i, i < Run.Length ? i : 100000, Section(label)));
			}
			Assets.Register("Generator/" + Container, main);
			GeneratorContainer tutorial = Generator(patterns);
			tutorial.LevelDifficulties.Add(Difficulty("Any", 0, 100000, TutorialTrack.Section()));
			Assets.Register("Generator/" + Tutorial, tutorial);
			GameObject warp = Section("Warp");
			Box(warp, "Wall", new Vector3(0f, 2f, 40f), new Vector3(Width, 3f, 1f), false);
			GeneratorContainer special = Generator(patterns);
			special.LevelDifficulties.Add(Difficulty("Any", 0, 100000, warp));
			Assets.Register("Generator/" + Special, special);
		}

		// A straight section along +z: a linear Path from its origin to length ahead and a ground box whose top is at y = 0.
		internal static GameObject Section(string label, float length = Length)
		{
			GameObject section = Assets.Prefab(label);
			Path path = section.AddComponent<Path>();
			path.Type = Path.PathType.Linear;
			path.Nodes = new List<Path.Node> { new Path.Node { Position = Vector3.zero }, new Path.Node { Position = new Vector3(0f, 0f, length) } };
			GameObject ground = Box(section, "Ground", new Vector3(0f, -0.5f, length / 2f), new Vector3(Width, 1f, length), false);
			ground.layer = 0;
			return section;
		}

		static GameObject Pattern(string label, List<GameObject> patterns)
		{
			GameObject pattern = Assets.Prefab(label);
			patterns.Add(pattern);
			return pattern;
		}

		// A blank box collider on the item layer, placed in its parent.
		internal static GameObject Box(GameObject parent, string name, Vector3 position, Vector3 size, bool trigger)
		{
			GameObject box = Assets.Prefab(name);
			box.layer = ItemLayer;
			box.transform.parent = parent.transform;
			box.transform.localPosition = position;
			BoxCollider collider = box.AddComponent<BoxCollider>();
			collider.size = size;
			collider.isTrigger = trigger;
			return box;
		}

		// A low obstacle that a hit knocks loose (it turns dynamic).
		static void Obstacle(GameObject pattern, Vector3 size, ObstacleStrength strength)
		{
			GameObject obstacle = Box(pattern, pattern.name, new Vector3(0f, 0.5f, 25f), size, false);
			obstacle.AddComponent<Rigidbody>().isKinematic = true;
			obstacle.AddComponent<Obstacle>().strength = strength;
		}

		// A token: the collected part under a root that the pool gives back once it has flown to the player.
		static void AddToken(GameObject parent, Vector3 position, GameObject fx)
		{
			GameObject root = Assets.Prefab("Token");
			root.transform.parent = parent.transform;
			root.transform.localPosition = position;
			Box(root, "Spark", new Vector3(0f, 1f, 0f), Vector3.one, true).AddComponent<Token>().collectFX = fx;
		}

		static LevelDifficulty Difficulty(string name, int start, int stop, GameObject section)
		{
			LevelDifficulty difficulty = new LevelDifficulty(name) { StartSpawn = start, StopSpawn = stop };
			LevelGroup group = new LevelGroup(name) { WeightReduction = 0f };
			group.Sections.Add(new LevelSection(section.name) { ExistingPrefab = section, Label = section.name, WeightReduction = 0f, isMirrorable = false });
			difficulty.Groups.Add(group);
			return difficulty;
		}

		// A container whose one pattern difficulty holds every pattern, each for the sections of its label.
		static GeneratorContainer Generator(List<GameObject> patterns)
		{
			GeneratorContainer container = new GeneratorContainer();
			GPIDifficulty difficulty = new GPIDifficulty("Any") { StopSpawn = 100000f };
			GPIGroup group = new GPIGroup("Patterns") { WeightReduction = 0f };
			foreach (GameObject pattern in patterns)
			{
				group.Sections.Add(new GPISection(pattern.name) { ExistingPrefab = pattern, Labels = new List<string> { pattern.name }, WeightReduction = 0f, canBeAdvanced = false });
			}
			difficulty.Groups.Add(group);
			container.GPIDifficulties.Add(difficulty);
			return container;
		}
	}
}
