/*
 * Scales every player stat's recovery time by FasterRecoveryFactor in Start, keeping the originals
 * for OnDestroy, and plays the first child's particle system while the player is in recovery. With
 * factor 0.2, a 10-second recovery becomes 2 seconds.
 */
using UnityEngine;

[AdvancedInspector]
public class HitRecoverySkill : MonoBehaviour 
{
	[RangeValue(0.0f, 1.0f)]
	[Inspect]
	public float FasterRecoveryFactor = 0.2f;
	private float[] originalTime;
	private ParticleSystem FX;
	private static float defaultValueTime = 0;

	void Start () 
	{
		this.FX = this.transform.GetChild(0).GetComponent<ParticleSystem>();
		originalTime = new float[Player.Instance.stats.Length];
		for(int i = 0; i < Player.Instance.stats.Length; i++)
		{
			defaultValueTime = Player.Instance.stats[i].recoveryTime;
			originalTime[i] = Player.Instance.stats[i].recoveryTime;
			Player.Instance.stats[i].recoveryTime *= FasterRecoveryFactor;
		}
	}

	void Update()
	{
		if (Player.Instance)
		{
			if (Player.Instance.InRecovery)
			{
				if (!this.FX.isPlaying)
					this.FX.Play();
			}
			else
			{
				this.FX.Stop();
			}
		}
	}
	void OnDestroy()
	{
		for(int i = 0; i < Player.Instance.stats.Length; i++)
		{
			// If Start never ran, each stat falls back to the last recovery time any Start
			// recorded.
			Player.Instance.stats[i].recoveryTime = originalTime != null ? originalTime[i] : defaultValueTime;
		}
	}
}
