/*
 * Builds a fixed pool of dash waves in Start and shows one hidden wave when the player enters the
 * dash state, if the cooldown has elapsed. isDashing makes one dash fire at most once, and the
 * particle system plays when the cooldown refills. OnDestroy destroys the pooled wave objects.
 */
using UnityEngine;

public class DashWaveSkill : MonoBehaviour
{
	public GameObject prefab;
	public int preloadQuantity;
	public float speed;
	public float timeToLive;

	public float cooldown;
	private float currentTime;

	private DashWaveBehaviour[] waves;

	private bool isDashing;

	void Start()
	{
		waves = new DashWaveBehaviour[preloadQuantity];
		// Starting at cooldown lets the first dash fire at once.
		currentTime = cooldown;

		//Preloading waves
		for(int i = 0;i < preloadQuantity;i++)
		{
			waves[i] = ((GameObject)Instantiate(prefab)).GetComponent<DashWaveBehaviour>();
			waves[i].Hide();
			waves[i].timeToLive = timeToLive;
			waves[i].speed = speed;
		}

		transform.parent = Player.Instance.transform;
	}

	void Update()
	{
		if(Player.Instance == null) return;

		if(currentTime < cooldown)
		{
			currentTime += Time.deltaTime;
			if(currentTime >= cooldown)
			{
				GetComponent<ParticleSystem>().Play();
			}
		}

		if(isDashing == false && Player.Instance.Machine.CurrentState is PlayerDashState)
		{
			isDashing = true;
			if(currentTime >= cooldown)
			{
    			for(int i = 0;i < preloadQuantity;i++)
    			{
						// Only a hidden wave is shown; if every wave is visible nothing fires and
						// the cooldown is not reset.
						if(waves[i].IsHidden == true)
						{
							waves[i].Show();
							currentTime = 0.0f;
							break;
						}
    			}
			}
		}
		else if(Player.Instance.Machine.CurrentState is PlayerDashState == false && isDashing == true)
		{
			isDashing = false;
		}
	}

	void OnDestroy()
	{
		if(waves != null)
		{
			foreach(DashWaveBehaviour dashWave in waves)
			{
				if(dashWave != null && dashWave.gameObject != null)
				{
					Destroy(dashWave.gameObject);
				}
			}
		}
	}
}
