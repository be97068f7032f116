/*
 * Can hide a GameObject at start and activates it once the delay, counted down each frame, drops
 * below zero.
 */
using UnityEngine;

public class DelayedActiveGameObject : MonoBehaviour {
	
	[SerializeField] private bool startDisabled;	
	[SerializeField] private GameObject go;	
	public float delay;
	
	void Start () {
		if (startDisabled && go != null) {
			go.SetActive(false);
		
		}
	}
	
	// Update is called once per frame
	void Update () {
		delay = delay-Time.deltaTime;
		
		if(delay<0f){
			go.SetActive(true);
		} 
	}
}
