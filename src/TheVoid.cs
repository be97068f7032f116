/*
 * Moves and scales this object smoothly toward a target on each fixed step. It publishes its
 * position, radius and tuning values as global shader values. In normal play it follows the
 * player's visual, grows to RecoveryRadius while the player is recovering and alive, and otherwise
 * shrinks to 1. In cinematic or tutorial mode it keeps the targets set by Init or by other code.
 * It does nothing until both GameManager and Player exist.
 */
using UnityEngine;

public class TheVoid : MonoBehaviour {

	private static TheVoid instance;
	public static TheVoid Instance
	{
		get
		{
			return instance;
		}
	}

	public ParticleSystem Ps;
	private float Scale;
	private float Project;
	public float DistIrf;
	public float IrfScale;
	public float scaleDamping = .4f;
	public float PosDamping = 0.2f;
	public bool isCinematic;
	public bool isTutorial;

	public bool EmitTriangle = false;
	public float ParticleRate;
	
	private float velScale;
	private Vector3 velPosition;
	public float TargetScale;
	public Vector3 Targetposition;

    public float RecoveryRadius;


	// Use this for initialization
	void Start () 
	{
		instance = this;
		Init();
	}
	
	public void Init()
	{
		Targetposition = transform.position;
		// Init centres on the current position at scale 66 with its own damping; Animate
		// overwrites these values once normal play runs.
		TargetScale = 66;
		scaleDamping = .25f;
		PosDamping = 1.8f;
        renderer.sharedMaterial.SetFloat("TopProjectPercent", 0);
	}
	
	void FixedUpdate () 
	{
		// Nothing updates until both singletons exist, so Animate can use Player.Instance.
		if(Manager<GameManager>.Instance == null || Player.Instance == null) { return; }

		Shader.SetGlobalVector("PointVoid",new Vector4(transform.position.x,transform.position.y,transform.position.z,1));

		Animate();

		// isTutorial follows the manager's Tutorial flag, so Animate sees the current mode.
		if(Manager<GameManager>.Instance.Tutorial == true && isTutorial == false) {
			isTutorial = true;
		}
		else if(Manager<GameManager>.Instance.Tutorial == false && isTutorial == true) {
			isTutorial = false;
		}
	}

	Vector3 PlayerPos
	{
		get
		{
			if(Player.Instance != null) {
				if(Player.Instance.Visual) {
					return Player.Instance.Visual.transform.position;
				}
				else {
					return Vector3.zero;
				}
			}
			else {
				return Vector3.zero;
			}
		}


	}

	void Animate()
	{

		Shader.SetGlobalFloat("DistIrf", DistIrf);
		Shader.SetGlobalFloat("IrfScale", IrfScale);

		if(!isCinematic && !isTutorial && Camera.main != null) {
			// These short smoothing times make the object follow the player closely.
			PosDamping = .095f;
			scaleDamping = 0.1f;
			// The camera position is a fallback target that is replaced when a player exists.
			Targetposition = Camera.main.transform.position;
			if(Player.Instance) {
				Targetposition = Player.Instance.Visual.transform.position;
			}
            if (Player.Instance.InRecovery && Player.Instance.Alive)
            {
                TargetScale = RecoveryRadius;
            }
            else
            {
                TargetScale = 1f;
            }
		}

		// SmoothDamp reaches the target in roughly scaleDamping seconds; velScale carries the
		// velocity between calls.
		Scale = Mathf.SmoothDamp (Scale, TargetScale, ref velScale, scaleDamping);


		transform.position = Vector3.SmoothDamp(transform.position, Targetposition, ref velPosition, PosDamping);

		transform.localScale = Vector3.one* Scale;

		Shader.SetGlobalVector("DesaturatorPos", transform.position);


		// The shader radius is half the uniform scale, so a scale of 66 gives 33.
		Shader.SetGlobalFloat("Le_NothingRadius", Scale*0.5f);
	}





}
