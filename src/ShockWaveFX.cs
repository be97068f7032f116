using UnityEngine;

public class ShockWaveFX : MonoBehaviour {

	public float Speed;
	public float LifeTime;

	private float timeSinceStart;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

		timeSinceStart += Time.deltaTime;

		transform.localScale = Vector3.one * timeSinceStart * Speed;

		if(timeSinceStart > LifeTime) {
			Destroy(gameObject);
		}



	}
}
