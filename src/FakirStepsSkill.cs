/*
 * Spawns the floor prefab at this transform in Start, passes maxTime to the FakirFloorBehavior on
 * its first child, and destroys it with this component.
 */
using UnityEngine;

[AdvancedInspector]
public class FakirStepsSkill : MonoBehaviour
{
	[Inspect]
	public GameObject prefab;
	[Inspect]
	public float maxTime;

	private GameObject instance;

	public GameObject Instance { get { return instance; } }

	void Start()
	{
		instance = (GameObject)Instantiate(prefab, transform.position, transform.rotation);

		instance.transform.GetChild(0).GetComponent<FakirFloorBehavior>().maxTime = maxTime;
	}

	void OnDestroy()
	{
		Destroy(instance);
	}
}
