/*
 * Spawns one copy of the magnet prefab on the player's visual, one unit above it, and destroys
 * that copy along with the skill.
 */
using UnityEngine;

[AdvancedInspector]
public class MagnetPlayerSkill : MonoBehaviour
{
	[Inspect]
	public GameObject magnet;
	private GameObject instance;
	
	private void Start()
	{
		if(magnet == null) return;
		instance = Instantiate(magnet) as GameObject;
		instance.transform.parent = Player.Instance.Visual.transform;
		instance.transform.localPosition = Vector3.up;
	}
	
	private void OnDestroy()
	{
		Destroy(instance);
	}
}
