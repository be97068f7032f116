using UnityEngine;

public class ShaderBlinker : MonoBehaviour {

	private float Frame;
	public Material TargetMaterial;
	private SkinnedMeshRenderer SMR;
	public AnimationCurve anim = AnimationCurve.EaseInOut(0, 1, 1, 0);

	// Use this for initialization
	void Start () {
		SMR = GetComponent<SkinnedMeshRenderer>();
	}

	// Update is called once per frame
	void Update () {
		Frame += Time.deltaTime;

		foreach(Material mat in SMR.materials) {
			mat.SetFloat("Blink", anim.Evaluate(Frame));
		}
	}

	public void Play() {
		Frame = 0;
	}
}
