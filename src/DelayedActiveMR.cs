using UnityEngine;

public class DelayedActiveMR : MonoBehaviour {
	
	[SerializeField] private bool startDisabled;	
	public float delay;
	private MeshRenderer mr;
	// Use this for initialization
	void Start () {
		mr = GetComponent<MeshRenderer>();
		if (startDisabled && mr != null) {
			mr.enabled = false;
		
		}
	}
	
	// Update is called once per frame
	void Update () {
		delay = delay-Time.deltaTime;
		
		if(delay<0f){
			mr.enabled = true;
		} 
	}
}
