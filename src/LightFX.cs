/*
 * Plays one light flash at a time through a static instance. Flash sets the range, the color and a
 * two-key intensity curve that falls from the start value to zero at the duration. Each Update
 * follows that curve, optionally tracking a transform plus an offset, and turns the light off once
 * the last key passes.
 */
using UnityEngine;

public class LightFX : MonoBehaviour {

	public AnimationCurve FlashCurve = AnimationCurve.EaseInOut(0f ,0f ,1f , 1f);
	private float frame=0;
	private Transform PosConstraint;
	public static LightFX lightFX;
	private Vector3 OffSetPosition;
	
	// Use this for initialization
	void Start () {
		lightFX = this;
	}
	
	// Update is called once per frame
	void Update () {
		
		ReadAnim();
	
	}
	
	public void flash(Transform parent, Vector3 localPosition,float LightRange, Color color, float StartIntensity, float duration){
		
		light.enabled = true;
		if(parent){
			PosConstraint = parent;
		}else{
			PosConstraint = null;
		}
		OffSetPosition = localPosition;
		
		light.range = LightRange;
		light.color = color;
		
		Keyframe[] keys= new Keyframe[2];
		keys[0].value = StartIntensity;
		keys[1].time = duration;
		FlashCurve.keys = keys;
		
		frame=0;
	}
	
	public void ReadAnim() {
		
		
		// A disabled light means no flash is running.
		if(!light.enabled){
			return;
		}
	
	
		frame+=Time.deltaTime;
		light.intensity = FlashCurve.Evaluate(frame);
		
		if(frame>FlashCurve.keys[FlashCurve.keys.Length-1].time){
			light.enabled = false;
		}
		
		if(PosConstraint){
			transform.position = PosConstraint.position+OffSetPosition;
		}	
	}
}
