/*
 * A MonoBehaviour whose Start and Update hooks are both empty, so it adds no behaviour.
 */
using UnityEngine;

public class AnimationEvents : MonoBehaviour {

	void Start () {
        
	}
	
	void Update () {
	    
	}
}
