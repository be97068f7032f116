/*
 * The level generator's data under Resources "Generator/": containers of plain track sections and the gameplay patterns (GPI) placed on them.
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
		public const float Length = 50f, Width = 8f;

		public static void Register()
		{
			GameObject road = Section("Road");
			Assets.Register("Generator/" + Container, Generator(road));
			Assets.Register("Generator/" + Tutorial, Generator(road));
			Assets.Register("Generator/" + Special, Generator(road));
		}

		// A straight section along +z: a linear Path from its origin to Length ahead and a ground box whose top is at y = 0.
		static GameObject Section(string name)
		{
			GameObject section = Assets.Prefab(name);
			Path path = section.AddComponent<Path>();
			path.Type = Path.PathType.Linear;
			path.Nodes = new List<Path.Node> { new Path.Node { Position = Vector3.zero }, new Path.Node { Position = new Vector3(0f, 0f, Length) } };
			GameObject ground = new GameObject("Ground");
			ground.transform.parent = section.transform;
			ground.transform.localPosition = new Vector3(0f, -0.5f, Length / 2f);
			ground.AddComponent<BoxCollider>().size = new Vector3(Width, 1f, Length);
			return section;
		}

		static GeneratorContainer Generator(params GameObject[] sections)
		{
			GeneratorContainer container = new GeneratorContainer();
			LevelDifficulty difficulty = new LevelDifficulty("Any") { StartSpawn = 0f, StopSpawn = 100000f };
			LevelGroup group = new LevelGroup("Roads") { WeightReduction = 0f };
			foreach (GameObject prefab in sections)
			{
				group.Sections.Add(new LevelSection(prefab.name) { ExistingPrefab = prefab, Label = prefab.name, WeightReduction = 0f, isMirrorable = false });
			}
			difficulty.Groups.Add(group);
			container.LevelDifficulties.Add(difficulty);
			return container;
		}
	}
}
