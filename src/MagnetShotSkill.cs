using UnityEngine;

[AdvancedInspector]
public class MagnetShotSkill : MonoBehaviour
{
	[Inspect]
	public GameObject magnet;
	private GameObject instance;
	
	private void Start()
	{
		Player.Instance.BallBag.OnInit += AddMagnet;
	}
	
	private void AddMagnet()
	{
		if(magnet == null) return;
		foreach(Projectile ball in Player.Instance.BallBag.Balls)
		{
			instance = Instantiate(magnet) as GameObject;
			instance.transform.parent = ball.transform;
			instance.transform.localPosition = Vector3.zero;
			instance.transform.localRotation = Quaternion.identity;
		}
	}
	
	private void OnDestroy()
	{
		Destroy(instance);
	}
}
