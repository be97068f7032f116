/*
 * Removes its object through the pool controller after fuse seconds; OnEnable resets the timer so
 * each reuse gets the full fuse.
 */
using UnityEngine;

public class SelfDestruct : MonoBehaviour {
	public float fuse = 10.0f;
	private float timer = 0;
	
	private bool AddedProgAnim = false;

	void OnEnable()
	{
		timer = fuse;
	}
	
	public void Restart()
	{
		timer = fuse;
	}
	
	void Update () 
	{
		timer-= Time.deltaTime;
		if (timer <= 0)
		{
			Destroy(this);
			ObjectPoolController.Destroy(gameObject);
		}
	}
}
