/*
 * Plays the laser sound while the player is within 10 units and stops it beyond that or on
 * destroy. Comparing squared distances against 100 avoids a square root.
 */
using UnityEngine;

public class LaserSFX : MonoBehaviour 
{
	private AudioObject audioObject = null;
	
	void Update()
	{
		float sqrDistance = Vector3.SqrMagnitude(transform.position - Player.Instance.transform.position);
		
		if(audioObject == null && sqrDistance < 10f*10f)
			audioObject = AudioManager.Play("GPI_Laser", transform);
		
		else if(audioObject != null && sqrDistance >= 10f*10f) 
		{
			audioObject.Stop();
			audioObject = null;
		}
	}
	
	void OnDestroy()
	{
		if(audioObject != null)
		{
			audioObject.Stop();
			audioObject = null;
		}
	}
}
