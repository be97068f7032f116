/*
 * When any trigger is entered, adds scoreValue to the scene's score manager, removes this
 * component and hides the renderer.
 */
using UnityEngine;

public class CannonReward : MonoBehaviour {
	GameObject manager;
	public float scoreValue=1;
	
	void Start () 
	{
		manager = GameObject.Find("CannonScoreManager");
	}
	
	void OnTriggerEnter2D(Collider2D collider)
	{
		manager.GetComponent<CannonScoreManager>().addScore(scoreValue);
		Object.Destroy(this);
		renderer.enabled = false;
	}
}
