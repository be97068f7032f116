/*
 * Marks the object to be kept across scene loads during Awake.
 */
using UnityEngine;

public class DontDestroyMe : MonoBehaviour 
{
	void Awake ()
	{
		DontDestroyOnLoad (this);
	}	
}
