/*
 * Blends position, rotation and scale between start and end values once Play is called, or at
 * Start with PlayOnStart. Each curve's value at the elapsed time is its blend factor. Once every
 * enabled curve has passed its last key, the end type decides whether to keep going, stop, or
 * destroy the object or this component.
 */
using UnityEngine;

public class ProgAnimationCurve : MonoBehaviour {
	public bool UseTranslation = false;
	public bool UseRotation = false;
	public bool UseSclale = false;
	public AnimationCurve TranslationAnim;
	public AnimationCurve RotationAnim;
	public AnimationCurve ScaleAnim;
	public Vector3 StartMove;
	public Vector3 EndMove;
	public Quaternion StartRotation;
	public Quaternion EndRotation;
	public Vector3 StartScale;
	public Vector3 EndScale;
	public bool PlayOnStart;
	public ProgAnimEndType EndType;
	
	private float frame;
	private bool isPlaying;
	
	// Use this for initialization
	void Start () {
		
		if(PlayOnStart){
			Play();
		}
	}
	
	// Update is called once per frame
	void Update () {
		ReadAnim ();	
	}
	
	public void Play(){
		frame = 0;
		isPlaying = true;
	}
	
	private void ReadAnim() {
		if(isPlaying){
			
			frame+=Time.deltaTime;
			
			if (UseTranslation){
				// Lerp clamps its factor, so curve values outside 0 to 1 hold the start or end
				// pose.
				transform.position = Vector3.Lerp(StartMove, EndMove, TranslationAnim.Evaluate(frame));
			}
			
			if(UseRotation){
				transform.rotation = Quaternion.Lerp(StartRotation, EndRotation, RotationAnim.Evaluate(frame));
			}
			
			if(UseSclale){
				transform.localScale = Vector3.Lerp(StartScale, EndScale,ScaleAnim.Evaluate(frame));
			}
			
			AnimEnd();
		}
	}
	
	public void Stop(){
		isPlaying = false;
	}
	
	private void AnimEnd(){
		
		if(AnimFinished){
			switch (EndType){
			// Continue keeps playing, so the curves go on being evaluated past their last keys.
			case ProgAnimEndType.Continue:
				break;
			case ProgAnimEndType.StopAnim:
				isPlaying = false;
				break;
			case ProgAnimEndType.DestroyGameObject:
				Destroy(this.gameObject);
				break;
			case ProgAnimEndType.DestroyComponent:
				Destroy(this);
				break;
			}
		}
	}
	
	private bool AnimFinished{
		get{ 
			// With no part enabled this stays true, so the end action fires on the first played
			// frame.
			bool b = true;
			if(UseTranslation && frame<TranslationAnim.keys[TranslationAnim.keys.Length-1].time){
				b = false;
			}
			if(UseRotation && frame<RotationAnim.keys[RotationAnim.keys.Length-1].time){
				b = false;
			}
			if(UseSclale && frame<ScaleAnim.keys[ScaleAnim.keys.Length-1].time){
				b = false;
			}
			return b;
		}
		
	}
	
	public enum ProgAnimEndType{
		Continue,
		StopAnim,
		DestroyGameObject,
		DestroyComponent,
	}
}
