using UnityEngine;

public class DampPos : MonoBehaviour {

	public Transform target;
	public float smoothTime = 0.3F;
	private Vector3 velocity = Vector3.zero;
	
	// Use this for initialization
	void Start () {
		target = transform.parent;
		transform.parent=null;
	}
	
	// Update is called once per frame
	void Update () {
		if(target!=null){
			this.transform.position = Vector3.SmoothDamp(this.transform.position, target.transform.position, ref velocity, smoothTime);
		}else {
			Destroy(this.gameObject);
		}
	}
}
