/*
 * Each frame, sends a materialisation percentage from the current curve to the object's own
 * material, and destroys the object once the value falls below -1.
 */
using UnityEngine;

public class MaterialiBallon : MonoBehaviour {

	public AnimationCurve IdleCurve = AnimationCurve.EaseInOut(0f ,0f ,1f , 1f);
	public AnimationCurve SuperActionCurve = AnimationCurve.EaseInOut(0f ,0f ,1f , 1f);
	/// <summary>
	/// This default curve holds 1, so nothing changes until Materialize picks the idle or running
	/// curve and restarts the clock.
	/// </summary>
	private AnimationCurve CurrentCurve = AnimationCurve.Linear(0f ,1f ,1f , 1f);
	public Material MaterialisationMat;
	private float CurrentFrame=0;          
	// Use this for initialization
	void Start () {
		MaterialisationMat = renderer.material;
		CurrentFrame=0;
	}
	// Update is called once per frame
	void Update () {
		CurrentFrame+=Time.deltaTime;
		float mat = CurrentCurve.Evaluate(CurrentFrame);
		
		if(MaterialisationMat){
			MaterialisationMat.SetFloat("MaterialisationPercent",mat);
		}
		if(mat<-1f){
			Destroy(this.gameObject);
		}
	}
	
	public void Materialize() {
		
		if(!Player.Instance.Running){
			CurrentCurve=IdleCurve;
		}else{
			CurrentCurve=SuperActionCurve;
		}	
		CurrentFrame=0;
	
	}
}
