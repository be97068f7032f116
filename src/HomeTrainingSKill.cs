/*
 * Multiplies each player stat's recovery time by percentageOfReduction in Awake and restores the
 * saved originals in OnDestroy; 0.5 turns a 10-second recovery into 5.
 */
using UnityEngine;

[AdvancedInspector]
public class HomeTrainingSKill : MonoBehaviour 
{
	//if value 1.0 then the recovery won't be increased
	[RangeValue(0.0f, 1.0f), Inspect]
	public float percentageOfReduction;
	private float[] originalTime;

    void Awake()
    {
        originalTime = new float[Player.Instance.stats.Length];
        for (int i = 0; i < Player.Instance.stats.Length; i++)
        {
            originalTime[i] = Player.Instance.stats[i].recoveryTime;
            Player.Instance.stats[i].recoveryTime *= percentageOfReduction;
        }
    }

	void OnDestroy()
	{
		for(int i = 0; i < Player.Instance.stats.Length; i++)
		{
			Player.Instance.stats[i].recoveryTime = originalTime[i];
		}
	}
}
