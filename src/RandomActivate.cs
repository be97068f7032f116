/*
 * On Start, keeps this object active only with a chance that depends on whether the player is
 * powered, and deactivates it otherwise.
 */
using UnityEngine;
using System;

[AdvancedInspector]
public class RandomActivate: MonoBehaviour {

	[Inspect][RangeValue(0, 1)] public float normalChance = 0.1f;
	
	[Inspect][RangeValue(0, 1)] public float powerChance = 0.2f;
	
	void Start () {
		if(Player.Instance == null)
		{
			// Without a player instance the object keeps its current state.
			return;
		}
		
		if(Player.Instance.Powered)
		{
			// Deactivates when the roll exceeds the chance, so 0.2 keeps the object about one time
			// in five.
			if(UnityEngine.Random.Range(0, 1f) > powerChance)
			{
				gameObject.SetActive(false);
	        }
		}
		else
		{
			if(UnityEngine.Random.Range(0, 1f) > normalChance)
			{
				gameObject.SetActive(false);
	        }
		}
	}
}
