/*
 * Each frame, while no cinematic or tutorial runs and a main camera exists, this object emits
 * particles only while the player is alive and recovering, and is shrunk to zero otherwise.
 */
using UnityEngine;

public class VoidVisual : MonoBehaviour {
	//Link in Inspector
	public ParticleSystem fx;
	
	// Update is called once per frame
	void Update () {
		
		//Handling the anti parent scaling
		float x = 1/transform.parent.localScale.x;
		float y = 1/transform.parent.localScale.y;
		float z = 1/transform.parent.localScale.z;
		
		//Event check
		if(TheVoid.Instance){
			if(!TheVoid.Instance.isCinematic  && !TheVoid.Instance.isTutorial && Camera.main != null){
				if(Player.Instance){
					if(Player.Instance.InRecovery  && Player.Instance.Alive){
						//Scale back up
						renderer.enabled = false;
						fx.enableEmission = true;
						transform.localScale = new Vector3(x,y,z);
					}else{
						//Scale down
						renderer.enabled = false;
						fx.enableEmission = false;
						transform.localScale = Vector3.zero;
					}
				}
			}else {
				//Scale back up for events
				transform.localScale = new Vector3(x,y,z);
			}
		}
		
	}
}
