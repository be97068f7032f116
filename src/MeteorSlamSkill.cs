/*
 * Turns the player's slam into a cooldown-gated area explosion. Slam runs GPI.Explode around the
 * player, spawns FX and starts the timer. Update counts the timer down and, once it runs out,
 * plays a refresh effect and sound once per cooldown.
 */
using UnityEngine;

[AdvancedInspector]
public class MeteorSlamSkill : MonoBehaviour
{
	[Inspect]
	public float cooldown;
	[Inspect]
	public float damageRange = 8;
	[Inspect]
	public float pushRange = 10;
	[Inspect]
	public float pushForce = 3000;
	[Inspect]
	public GameObject FX;
	[Inspect]
	public GameObject RefreshFX;
	
	private float timer;
	/// <summary>
	/// Goes false at each slam and back to true when Update sees the timer expire, so the refresh
	/// feedback fires once per cooldown; starting true keeps it silent at startup.
	/// </summary>
	public bool hasRefreshed = true;
	
	private void Start()
	{
		Player.Instance.OnSlam += Slam;
		hasRefreshed = true;
	}
	
	private void OnDestroy()
	{
		if(Player.Instance != null)
			Player.Instance.OnSlam -= Slam;
	}
	
	private void Update()
	{
		if(timer > 0) timer -= Time.deltaTime;
		else if(!hasRefreshed)
		{
			hasRefreshed = true;
			if(RefreshFX != null)
			{
				GameObject instance = Instantiate(RefreshFX) as GameObject;
				
				// Audio
				AudioManager.Play("GPI_Cooldown");
				
				instance.transform.parent = Player.Instance.transform;
				instance.transform.localPosition = Vector3.zero;
				instance.transform.localRotation = Quaternion.identity;
			}
		}
	}
	
	private void Slam()
	{
		if(timer > 0) return;
		timer = cooldown;
		hasRefreshed = false;
		GPI.Explode(Player.Instance, Player.Instance.transform.position, damageRange, pushRange, pushForce);
		if(FX != null)
		{
			GameObject instance = Instantiate(FX) as GameObject;
			instance.transform.parent = Player.Instance.transform;
			instance.transform.localPosition = Vector3.zero;
			instance.transform.localRotation = Quaternion.identity;
		}
	}
}
