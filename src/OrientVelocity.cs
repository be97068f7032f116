using UnityEngine;

public class OrientVelocity : MonoBehaviour {

	//"Map to the target"
	public Transform Damper;
	public bool UseOrientation;
	public bool UseScale;
	public float scale;
	public TrailRenderer tr;
	
	public AnimationCurve SizeBySpeed = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(UseOrientation){
			this.transform.LookAt(Damper.position);
		}
		if(UseScale){
			float ra = Vector3.Distance(this.transform.position, Damper.position);
			float r = SizeBySpeed.Evaluate(ra);
			transform.localScale = r*Vector3.one;
			tr.startWidth =r;
		}
	}
}
