using UnityEngine;

public class TrianglesVoid : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
        particleSystem.startSize = transform.parent.transform.lossyScale.x * 0.25f;
	}
}
