using UnityEngine;

public class Billboard : MonoBehaviour {
    public Transform _Camera;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        this.transform.LookAt(_Camera.position);
	}
}
