using UnityEngine;

public class ShrinkSpiral : MonoBehaviour {

	private float frame;
	public AnimationCurve AnimCurve = AnimationCurve.EaseInOut(0, 1, 5, 0);

	// Use this for initialization
	void Start () {
		frame = 0;
	}

	// Update is called once per frame
	void Update () {
		frame += Time.deltaTime;
		transform.localScale = Vector3.one * AnimCurve.Evaluate(frame);
	}

	public void StartAnim() {
		frame = 0;
	}
}
