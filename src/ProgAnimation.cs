/*
 * Eases position, rotation and scale toward their targets, each part switched on by its flag.
 * Position and scale are smooth-damped, and rotation is slerped by a smooth-damped factor going
 * from 0 to 1. The animation counts as finished when the summed distances fall below a tolerance;
 * with DestroyOnEnd it then raises OnAnimFinished and destroys the object.
 */
using UnityEngine;

public delegate void AnimationFinished();
public class ProgAnimation : MonoBehaviour {

	public bool usePosition=false;
	public Vector3 TargetPosition;
	public float DampingPosition;
	private Vector3 VelocityPosition;
	public bool useQuat;
	public Quaternion FromQuat;
	public Quaternion TargetQuat;
	public float SlerpQuat;
	public float SlerpQuatTarget;
	public float DampingSlerpQuat;
	public float VelocitySlerpQuat;
	public bool useScale;
	public Vector3 TargetScale;
	public float DampingScale;
	private Vector3 VelocityScale;
	public bool DestroyOnEnd;
	
	public event AnimationFinished OnAnimFinished;
	
	private float FinishedAnimIn_epsilon; 
	private float FinishedAnimOut_epsilon;
	
	void Start () {
		FinishedAnimIn_epsilon=0.02f;
		// Both tolerances stay 0 until Start runs, and no sum of distances is below 0.
		FinishedAnimOut_epsilon = 10;
	}
	
	void Update () {
	
		Animate();
		End ();
	
	}
	
	private void Animate(){
		
		// Without DestroyOnEnd, a finished animation just stops updating and resumes if a target
		// moves away.
		if(AnimationFinished){
			return;
		}
		
		if(usePosition){
			transform.position = Vector3.SmoothDamp(transform.position, TargetPosition, ref VelocityPosition, DampingPosition);
		}
		
		if(useQuat){
			SlerpQuat=Mathf.SmoothDamp(SlerpQuat, 1, ref VelocitySlerpQuat, DampingSlerpQuat);
			transform.rotation = Quaternion.Slerp(FromQuat,TargetQuat,SlerpQuat);
		}
		
		if(useScale){
			transform.localScale = Vector3.SmoothDamp(transform.localScale,TargetScale, ref VelocityScale, DampingScale);
		}
	}
	
	private void End(){
		// should we destroy this animation once it is terminated
		if(AnimationFinished&&DestroyOnEnd){
			if(OnAnimFinished!=null){
				OnAnimFinished();
			}
			
			Destroy(this.gameObject);
		}
	}
	
	public void GotoEnd(){
		if(usePosition){
			transform.position=TargetPosition;
		}
		if(useQuat){
			transform.rotation = TargetQuat;
		}
		if(useScale){
			transform.localScale=TargetScale;
		}
	}
	
	public bool AnimationFinished{
		get{ 
			float posdistance = usePosition? Vector3.Distance(TargetPosition,transform.position): 0;
			float scaledistance = useScale? Vector3.Distance(TargetScale, transform.localScale): 0;
			float quatdistance = useQuat? Quaternion.Angle(transform.rotation, TargetQuat): 0;
			// Units and degrees are summed and compared with 10 when destroying on end, else with
			// 0.02; for example, 4 units off plus 5 degrees gives 9, which is enough to destroy.
			if(posdistance+scaledistance+quatdistance<(DestroyOnEnd? FinishedAnimOut_epsilon: FinishedAnimIn_epsilon)){
				return true;
			}else{
				return false;
			}
		}
		
	}
	
	
	public Quaternion Quat{
		get{
			return TargetQuat;
		}
		
		set{
			// Setting Quat restarts the slerp from the current rotation toward the new target.
			FromQuat = transform.rotation;
			TargetQuat=value;
			SlerpQuat=0;
		}
	}
}
