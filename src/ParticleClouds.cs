using UnityEngine;

[ExecuteInEditMode]
public class ParticleClouds : MonoBehaviour {

    public ParticleSystem ps;
    public float Size;
	// Use this for initialization
	void Start () {
        ps = GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
        ps.startSize = transform.lossyScale.x * Size;
	}
}
