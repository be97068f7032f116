/*
 * Runs a progress bar. percent eases toward percentTarget, sets the light intensity and turns the
 * bar from 270 to 90 degrees about y. When percent reaches 1 within epsilon and a handler is
 * subscribed, it resets to 0 and raises OnLevelUpHappened. ForcePercent jumps straight to a value.
 */
using UnityEngine;

public class UI_Core : MonoBehaviour {

	private static UI_Core instance;
	public static UI_Core Instance {
		get {
			return instance;
		}
	}

	private const float epsilon = 0.00005f;

	private Transform ProgressBar;

	public float SpeedRimPulse;
	public float SpeedDisplace;

	public float AmplitudeDisplace;
	public float OffSetAmplitudeDisplace;

	public Light ProgressBarLight;
    
    public float percentTarget;
	public float percentDamping;
    private float percent;
	private float Increment;
	private float percentVel;

    private const float percentClamp = 1f;
	public event GenericEventHandler OnLevelUpHappened;

	// Use this for initialization
	void Start () {
		instance = this;
		ProgressBar = transform.FindChild("ProgressBar");
		ProgressBarLight = ProgressBar.transform.FindChild("Point light").light;
	}
	
	// Update is called once per frame
	void Update ()
    {
		// The light is set from the previous frame's percent, so 0 to 1 maps to 0 to 8.
		ProgressBarLight.intensity = percent * 8f;

		percent = Mathf.SmoothDamp( percent, percentTarget, ref percentVel, percentDamping);

		Increment +=Time.deltaTime;

        // For example, a percent of 0.5 gives 180 degrees.
        float a = Mathf.Lerp(270, 90, percent);
        ProgressBar.localEulerAngles = new Vector3(0, a, 0);


		// Without a subscriber, percent stays near 1 and is never reset.
		if ( percent >= percentClamp - epsilon && OnLevelUpHappened != null ) {

			percent = 0;
            percentTarget = 0;
			OnLevelUpHappened.Invoke();

		}

	}

    public void ForcePercent(float percent)
    {
        percentTarget = percent;
        // Setting the current value and the target together skips the easing; a value near 1
        // starts a level-up on the next Update.
        this.percent = percent;

        float a = Mathf.Lerp(270, 90, percent);
        ProgressBar.localEulerAngles = new Vector3(0, a, 0);

    }

}
