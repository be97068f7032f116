/*
 * Preloads a pool of slam waves. When the player leaves the slam state with the cooldown elapsed,
 * it launches the first hidden wave forward at CurrentSpeed times speed and restarts the cooldown.
 * Update spawns a ready effect on the player's visual in the frame the cooldown completes.
 */
using UnityEngine;

public class SlamWaveSkill : MonoBehaviour
{
	public GameObject prefab;
	public int preloadQuantity;
	public float speed;
	public float timeToLive;
	public float cooldown;
	public GameObject cooldownFXprefab;
	
	private float currentTime;
	private SlamWaveBehaviour[] waves;
	
	private Player player
	{
		get { return Player.Instance; }
	}
	
	private void Start()
	{
		waves = new SlamWaveBehaviour[preloadQuantity];
		// Starting at full cooldown makes the first slam available at once, without the ready
		// effect.
		currentTime = cooldown;
		for(int i = 0; i < preloadQuantity; i++)
		{
			waves[i] = ((GameObject)Instantiate(prefab)).GetComponent<SlamWaveBehaviour>();
			waves[i].Hide();
			waves[i].timeToLive = timeToLive;
		}
		transform.parent = player.transform;
	}
	
	private bool isSlamming;
	private void Update()
	{
		if(currentTime < cooldown)
		{
			currentTime += Time.deltaTime;
			if(currentTime >= cooldown)
			{
				GameObject tmp =  Instantiate(cooldownFXprefab, transform.position, Quaternion.identity) as GameObject;
				tmp.transform.parent = player.Visual.transform;
				tmp.transform.localPosition = Vector3.up;
				tmp.transform.localRotation = Quaternion.Euler(90, 0, 0);
				tmp.transform.localScale = Vector3.one * 0.75f;
			}
			
		}
		
		// isSlamming remembers the previous frame, so the wave fires on the exit edge, once per
		// slam.
		if(!isSlamming && player.Machine.CurrentState is PlayerSlamState)
		{
			isSlamming = true;
		}
		else if(!(player.Machine.CurrentState is PlayerSlamState) && isSlamming)
		{
			isSlamming = false;
			if(currentTime >= cooldown)
			{
				// If every wave is still visible, none is shown and the cooldown stays ready.
				for(int i = 0; i < preloadQuantity; i++)
				{
					if(waves[i].IsHidden)
					{
						waves[i].Show(player.transform.forward * player.CurrentSpeed * speed);
						currentTime = 0;
						break;
					}
				}
			}
		}
	}
	
	private void OnDestroy()
	{
		if(waves != null)
		{
			foreach(SlamWaveBehaviour waveScript in waves)
			{
				if(waveScript != null) Destroy(waveScript.gameObject);
			}
		}
	}
}
