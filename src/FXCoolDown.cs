/*
 * Animates a cooldown effect from a frame timer: curves set the attractor's depth, its spin speed
 * and the emitter's radius, and a fourth curve blends the energy material between two colors.
 */
using UnityEngine;

public class FXCoolDown : MonoBehaviour {
	
	private Transform Emmiter;
	public GameObject Energie;
	private Material EnergieMat;
	public Transform Attractor;
	public AnimationCurve rotationSpeedCurve = AnimationCurve.EaseInOut(0f ,1f ,1f , 0f);
	public AnimationCurve PosCurve = AnimationCurve.EaseInOut(0f ,1f ,1f , 0f);
	public AnimationCurve AttractorDistance = AnimationCurve.EaseInOut(0f ,1f ,1f , 0f);
	public AnimationCurve EnergieMatcolor = AnimationCurve.EaseInOut(0f ,1f ,1f , 0f);
	public float AttractorRotationSpeed;
	public Color ColorA;
	public Color ColorB;
	private float frame=0;
	private Vector3 gravityDirection;
	// Use this for initialization
	void Start () {
		// Expects children named Energie and Attractor, and a child named Emmiter under Attractor.
		Energie = transform.FindChild("Energie").gameObject;
		Attractor = transform.FindChild("Attractor");
		Emmiter = Attractor.FindChild("Emmiter");
		// Reading material gives this renderer its own instance, so the color changes touch only
		// this effect.
		EnergieMat = Energie.renderer.material;
	}
	
	// Update is called once per frame
	void Update () {
	
		frame += Time.deltaTime;
		Attractor.localPosition = new Vector3(Attractor.localPosition.x, Attractor.localPosition.y, PosCurve.Evaluate(frame));
		Attractor.Rotate(AttractorRotationSpeed*Time.deltaTime*rotationSpeedCurve.Evaluate(frame)*Vector3.forward);
		Emmiter.localPosition = new Vector3(AttractorDistance.Evaluate(frame),0,0);
		
		EnergieMat.SetColor("Colo", Color.Lerp(ColorA,ColorB,EnergieMatcolor.Evaluate(frame)));
		
	
	}
}
