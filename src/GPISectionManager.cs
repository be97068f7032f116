/*
 * Picks a GPI section by weighted random choice and spawns its prefab as a child of a level
 * instance's game object. SpawnSection keeps difficulties active at the level generator's spawn
 * count, then groups and sections with positive weight whose labels match the level section's
 * label, and draws one in proportion to weight. The spawned object may be switched to advanced and
 * shifted left or right per its position flags. Weights live on the shared section and group
 * objects: the picked ones drop by their reduction while others gain up to their caps, so repeats
 * become less likely.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The GPI Section manager represents the interface that interacts with the levelgenerator.
/// It's responsible of making sure that GPIs are always spawned according to their given difficulties and weigh.
/// </summary>
public static class GPISectionManager
{
	/// <summary>
	/// Spawns a GPI inside of the given section. Returns null when nothing could be spawned.
	/// </summary>
	public static GPIInstance SpawnSection(LevelInstance levelInstance)
	{
		if (levelInstance == null)
		{
			UDebug.LogError("[PATTERNS] The road section should never be null. We can't create a GPI.");
			return null;
		}

		// Null here means no difficulty, group or labelled section qualified, or the weighted draw
		// fell through; the causes are logged inside.
		GPISection gpiSection = PickRandomSection(levelInstance.data);

		if (gpiSection == null || gpiSection.Prefab == null || levelInstance == null || levelInstance.gameObject == null)
		{
			return null;
		}

		GameObject spawnedObject = HierarchicalPrefabUtility.Instantiate(gpiSection.Prefab, levelInstance.gameObject.transform.position, levelInstance.gameObject.transform.rotation);

		if (spawnedObject == null)
		{
			return null;
		}

		// Reparenting keeps the world pose from Instantiate, so the offset below is added in the
		// level object's local space.
		spawnedObject.transform.parent = levelInstance.gameObject.transform;

		bool isAdvancedAvailable = gpiSection.canBeAdvanced;

		// Advanced mode needs both the section's own flag and the level generator's answer for the
		// next pattern.
		if (isAdvancedAvailable && Manager<LevelGeneratorManager>.Instance.IsNextPatternAdvanced())
		{
			SwitchToAdvanced(spawnedObject);
		}

        List<GPIPositionFlag> bitwisePositions = new List<GPIPositionFlag>();
        // Collects each enum value set in the section's position flags; one of them is then drawn
        // uniformly.
        foreach(GPIPositionFlag elem in System.Enum.GetValues(typeof(GPIPositionFlag))){
            if( EnumExtension.Has(gpiSection.position, elem) ){
                bitwisePositions.Add(elem);
            }
        }

		if (bitwisePositions.Count > 0)
		{
			int random = Random.Range(0, bitwisePositions.Count);
			GPIPositionFlag spot = bitwisePositions[random];
			Vector3 offset = Vector3.zero;

			// Only Left and Right move the object, by three units along local x; any other drawn
			// flag leaves it in place, so Left|Right gives an even chance of minus 3 or plus 3.
			switch (spot)
			{
				case GPIPositionFlag.Left:
					offset = Vector3.left * 3;
					break;
				case GPIPositionFlag.Right:
					offset = Vector3.right * 3;
					break;
			}

			spawnedObject.transform.localPosition += offset;
		}

		GPIInstance instance = new GPIInstance(gpiSection, spawnedObject);
		levelInstance.pattern = instance;

		// Not clamped: a weight can reach zero or below, which excludes the section or group from
		// later picks until IncreaseWeigth raises it again.
		gpiSection.Weight -= gpiSection.WeightReduction;
		gpiSection.Group.Weight -= gpiSection.Group.WeightReduction;

		IncreaseWeigth(instance, levelInstance.data.Label);

		return instance;
	}

	private static void SwitchToAdvanced(GameObject go)
	{
		// Calls Advance on every IAdvanced component found on the object or its children.
		IEnumerable<IAdvanced> advancedOnes = go
							.GetComponentsInChildren(typeof(IAdvanced))
							.OfType<IAdvanced>();

		foreach (IAdvanced advancedOne in advancedOnes)
		{
			advancedOne.Advance();
		}
	}

	private static void IncreaseWeigth(GPIInstance instance, string label)
	{
		// Only difficulties active at the current spawn count regain weight.
		var availableGroups = GetAvailableDifficulties();

		foreach (var difficulty in availableGroups)
		{
			foreach (var group in difficulty.Groups)
			{
				// Each group other than the spawned section's group gains WeightGain, capped at
				// MaxWeight; the float.MinValue bound puts no real floor on it. Example: weight 2,
				// gain 0.5, max 2.2 gives 2.2.
				if (instance == null || instance.data.Group != group)
				{
					group.Weight = Mathf.Clamp(group.Weight + group.WeightGain, float.MinValue, group.MaxWeight);
				}

				foreach (var data in group.Sections)
				{
					// Sections gain only when they carry the level label and are not the one just
					// spawned, so sections for other labels keep their weight.
					if (instance != null && instance.data != data && data.Labels.Contains(label))
					{
						data.Weight = Mathf.Clamp(data.Weight + data.WeightGain, float.MinValue, data.MaxWeight);
					}
				}
			}
		}
	}

	private static GPISection PickRandomSection(LevelSection sectionData)
	{
		List<GPIDifficulty> filteredDifficulties = GetAvailableDifficulties();
		List<GPIGroup> filteredGroups = null;
		List<GPISection> filteredData = null;

		if (filteredDifficulties == null || filteredDifficulties.Count == 0)
		{
			UDebug.LogWarning("[PATTERNS] There's no difficulty available at spawn '" + Manager<LevelGeneratorManager>.Instance.SpawnCount + "'");
			return null;
		}

		filteredGroups = GetValidGroups(filteredDifficulties);

		if (filteredGroups == null || filteredGroups.Count == 0)
		{
			UDebug.LogWarning("[PATTERNS] There's no group for difficulties '" + GetDifficultiesString(filteredDifficulties) + "'");
			return null;
		}

		filteredData = GetValidData(filteredGroups, sectionData);

		if (filteredData == null || (filteredData != null && filteredData.Count == 0))
		{
			UDebug.LogWarning("[PATTERNS] No pattern found in one of these difficulties '" + GetDifficultiesString(filteredDifficulties) + "'. No pattern could be found for the module: '" + sectionData + "'. No GPI will spawn");
			return null;
		}

		// Every listed section already has positive weight, so the total is their plain sum.
		float totalWeigh = GetTotalWeigth(filteredData);
		float randomNumber = Random.Range(0, totalWeigh);

		// Subtracts weights in list order and returns the first section that brings the number to
		// zero or below. Example: weights 1 and 3, total 4, draw 2.5 gives 1.5 then -1.5, so the
		// second is picked.
		for (int i = 0; i < filteredData.Count; i++)
		{
			var data = filteredData[i];
			randomNumber -= data.Weight;

			if (randomNumber <= 0)
			{
				return data;
			}
		}

		return null;
	}

	private static string GetDifficultiesString(List<GPIDifficulty> difficulties)
	{
		string result = string.Empty;

		foreach (var difficulty in difficulties)
		{
			result += difficulty.Name + ", ";
		}

		return result;
	}

	private static List<GPIGroup> GetValidGroups(List<GPIDifficulty> difficulties)
	{
		List<GPIGroup> groups = new List<GPIGroup>();

		foreach (var difficulty in difficulties)
		{
			List<GPIGroup> difficultyGroups = difficulty.Groups;

			for (int i = 0; i < difficultyGroups.Count; i++)
			{
				var group = difficultyGroups[i];

				// A group at zero or below is skipped, which hides all its sections even when they
				// have positive weight.
				if (group.Weight > 0)
				{
					groups.Add(group);
				}
			}
		}

		return groups;
	}

	private static List<GPISection> GetValidData(List<GPIGroup> groupData, LevelSection sectionData)
	{
		List<GPISection> filteredData = new List<GPISection>();

		foreach (var group in groupData)
		{
			foreach (GPISection data in group.Sections)
			{
				// A section needs positive weight and Labels that contain the level section's
				// label.
				if (data.Weight > 0 && data.Labels.Contains(sectionData.Label))
				{
					filteredData.Add(data);
				}
			}
		}

		return filteredData;
	}
	private static float GetTotalWeigth(List<GPIGroup> group)
	{
		float total = 0;

		for (int i = 0; i < group.Count; i++)
		{
			if (group[i].Weight > 0)
			{
				total += group[i].Weight;
			}
		}

		return total;
	}

	private static float GetTotalWeigth(List<GPISection> data)
	{
		float total = 0;

		for (int i = 0; i < data.Count; i++)
		{
			if (data[i].Weight > 0)
			{
				total += data[i].Weight;
			}
		}

		return total;
	}

	private static List<GPIDifficulty> GetAvailableDifficulties()
	{
		List<GPIDifficulty> filteredDifficulties = new List<GPIDifficulty>();

		//Security to be ensure we're able to use this method both in contruction time and runtime
		if (Manager<LevelGeneratorManager>.Instance != null && Manager<LevelGeneratorManager>.Instance.Container != null)
		{
			// Without a manager or container the list stays empty, and PickRandomSection then
			// warns and spawns nothing.
			foreach (var difficulty in Manager<LevelGeneratorManager>.Instance.Container.GPIDifficulties)
			{
				// The spawn window is inclusive at both ends: StartSpawn 5 and StopSpawn 10 admit
				// spawn counts 5 through 10.
				if (
					!difficulty.Ignore &&
					difficulty.StartSpawn <= Manager<LevelGeneratorManager>.Instance.SpawnCount &&
					difficulty.StopSpawn >= Manager<LevelGeneratorManager>.Instance.SpawnCount
				)
				{
					filteredDifficulties.Add(difficulty);
				}
			}
		}

		return filteredDifficulties;
	}
}
