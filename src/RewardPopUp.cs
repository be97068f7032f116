/*
 * Unity component that holds a popup's Message text; Start and Update are empty.
 */
using UnityEngine;

public class RewardPopUp : MonoBehaviour {

    /// <summary>
    /// Public, so Unity serializes it and shows it in the Inspector.
    /// </summary>
    public string Message;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
