/*
 * Plays cratePileSFX through AudioManager whenever a collider tagged Player enters this object's
 * trigger.
 */
using UnityEngine;

public class CratePileSFX : MonoBehaviour {
	public AudioItem cratePileSFX;

	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			AudioManager.Play(cratePileSFX);
		}
	}

}
