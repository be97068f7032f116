/*
 * Toggles two child objects' active flags after random delays between minRandomTime and
 * maxRandomTime seconds.
 */
using UnityEngine;

public class Flickering : MonoBehaviour
{
	public GameObject child;
	public GameObject child2;

	public float minRandomTime = 1.0f;
	public float maxRandomTime = 3.0f;

	/// <summary>
	/// Lets only one Invoke be pending at a time; Flicker clears it.
	/// </summary>
	private bool invoking = false; 


	private void Update()
	{
		if(invoking == false)
		{	
			invoking = true;
			Invoke("Flicker", Random.Range(minRandomTime, maxRandomTime));
		}
	}

	private void Flicker()
	{
		child.active   = !child.active;
		child2.active  = !child2.active;

		invoking = false;
	}
}
