/*
 * Removes its object through the pool controller as soon as none of the child particle systems
 * found at Start is playing; an empty set removes it on the first Update.
 */
using UnityEngine;

public class SelfDestructFX : MonoBehaviour
{
    private ParticleSystem[] particles;
	// Use this for initialization
	void Start () 
    {
	    particles = gameObject.GetComponentsInChildren<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        bool isPlaying = false;
		for (int i = 0; i < particles.Length; i++)
		{
			if( particles[i] && particles[i].isPlaying)
			{
                isPlaying = true;
			}
		}
	   // not playing then destroy this game object
            if(!isPlaying)
            { 
                ObjectPoolController.Destroy(gameObject);
            }
	}
   
}
