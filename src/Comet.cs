/*
 * Keeps a comet effect near the player, turning its mesh toward a damper and scaling the mesh and
 * trail by the distance to it. A timer runs a final scale curve that can destroy the root at the
 * curve's second key. Start detaches the comet and switches it off through Active.
 */
using UnityEngine;

public class Comet : MonoBehaviour {

	public Transform Damper;
	public Transform cometMesh;
	public bool UseOrientation;
	public bool UseScale;
	public TrailRenderer tr;
	public Light cometLight;
	public ParticleSystem Triangles;
	
	public float Timer = 0;
	private float startTrailWidth;
	private Transform hip;
	private MeshRenderer renderer;
	private ParticleSystem particle;
	
	//special scale things
	private float FinalScale;
	public bool UseGlobalScaleCurve;
	public Transform Root;
	public bool DestroyAtEndOfFinalScaleCurve;
	
	public AnimationCurve SizeBySpeed = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
	public AnimationCurve FinalScaleCurve = AnimationCurve.EaseInOut(0f ,1f ,1f , 0f);
	
	// Use this for initialization
	void Start () {
		startTrailWidth = tr.startWidth;
		this.transform.parent=null;
		Active=false;
	}
	// Update is called once per frame

	void LateUpdate () {

		useTimer();
		
		FinalScale =  FinalScaleCurve.Evaluate(Timer);
		if(!UseGlobalScaleCurve)
		{
			FinalScale = 1;
		}
		
		if(UseOrientation){
			cometMesh.LookAt(Damper.position);
		}
		if(UseScale){
			// Distance to the damper drives size: with the default ease curve a distance of 0.5
			// gives r = 0.5, which halves the mesh scale and the trail width.
			float ra = Vector3.Distance(this.transform.position, Damper.position);
			float r = SizeBySpeed.Evaluate(ra);
			cometMesh.localScale = r*Vector3.one*FinalScale;
			tr.startWidth =startTrailWidth*r*FinalScale;
		}
		FollowPlayer();

	}

	private void useTimer(){
		Timer += Time.deltaTime;
		// The final curve needs at least two keys, and the second key's time is the lifetime.
		if(DestroyAtEndOfFinalScaleCurve&&Timer>=FinalScaleCurve.keys[1].time){
			Destroy(Root.gameObject);
		}
	}
	
	public void RestartEffectForXTime(float Duration){
		Timer =0;
		Keyframe[] keys = FinalScaleCurve.keys;
		// For example, a Duration of 3 makes the shrink, and any destroy, end at 3 seconds.
		keys[1].time = Duration;
		FinalScaleCurve.keys = keys;
	}

	bool active=true;
	public bool Active{
		get{return active;}
		set{
			// The field starts true, so the false assignment in Start does run SetComet.
			if(active==value)return;
			SetComet(value);
			active=value;}
	}

	public void FollowPlayer(){
	
		// Fetches the hip again whenever it is missing or inactive.
		if((hip == null || !hip.gameObject.activeInHierarchy) && Player.Instance != null){
			hip = Player.Instance.FindBone("hip");
		}
		
		if(Player.Instance != null){
			
			// During a power jump the comet sits 2 units above the visual; otherwise it sits 1.5
			// units ahead of the hip.
			if(Player.Instance.Machine.IsInState(typeof(PlayerPowerJumpState)))
			{
				transform.position = Player.Instance.Visual.transform.position+(Player.Instance.Visual.transform.up*2.0f);
			}else
			{
				transform.position = hip.position + (Player.Instance.transform.forward*1.5f);
			}
		}
	}
	
	private void SetComet(bool activated)
	{
		tr.renderer.enabled = activated;
		
		if(Triangles)
		{
			Triangles.enableEmission = activated;
		}
		
		if(!cometLight)
		{
			cometLight = this.GetComponentInChildren<Light>();
		}
		
		if(!renderer)
		{
			renderer = transform.GetChild(0).GetComponent<MeshRenderer>();
		}
		
		if(renderer)
		{
			renderer.enabled=activated;
			if(cometLight)
			{
				cometLight.enabled = activated;
			}
		}
		
		if(!particle)
		{
			particle = GetComponentInChildren<ParticleSystem>();
		}
		
		if(particle)
		{
			particle.enableEmission=activated;
			if(cometLight)
			{
				cometLight.enabled = activated;
			}
		}
	}
}
