/*
 * Blends the sky between earth and space by player height. Each frame, height divided by 500 is
 * eased through curveTransition. The result moves the sky camera, scales the earth root from 10
 * down to 0.1, and feeds shader globals. Fog color blends on the raw ratio. SetSkyMode switches
 * between the Earth and Boreal objects.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraSky : MonoBehaviour {

    /// <summary>
    /// Set in Start, so the last instance to start wins.
    /// </summary>
    public static CameraSky instance;

    private float earthSpaceSwitch;
    public AnimationCurve curveTransition = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public Transform EarthTransform;
    public Transform SpaceTransform;

    public Transform EarthRoot;
    public Transform SkyCamera;
    public Transform VisualEarth;

    public GameObject Boreal;
    public GameObject Earth;


    public Color EarthFog;
    public Color SpaceFog;
	// Use this for initialization
    void Start()
    {
        instance = this;
        instance.SetSkyMode(SkyMode.Normal);
    }

	// Update is called once per frame
	void Update () {
        if (Player.Instance == null)
        {
            earthSpaceSwitch = 0;
        }
        else
            earthSpaceSwitch = (Player.Instance.transform.position.y / 500);
        float distance = curveTransition.Evaluate(earthSpaceSwitch);
        SkyCamera.position = Vector3.Lerp(EarthTransform.position, SpaceTransform.position, distance);
        EarthRoot.localScale = Vector3.Lerp(new Vector3(10,10,10), 0.1f * Vector3.one, distance);
        RenderSettings.fogColor = Color.Lerp(EarthFog, SpaceFog, earthSpaceSwitch);

        Shader.SetGlobalFloat("EarthSpaceSwitch", distance);
        Shader.SetGlobalVector("EarthPos", new Vector4(VisualEarth.position.x, VisualEarth.position.y, VisualEarth.position.z, 1));
        Shader.SetGlobalFloat("EarthScale", EarthRoot.localScale.x);
	}

    public void SetSkyMode(SkyMode skymode)
    {
        switch (skymode)
        {
            case SkyMode.Normal:
            // Any mode other than WarpZone shows Earth and hides Boreal.
            default:
                Boreal.SetActive(false);
                Earth.SetActive(true);
                break;
            case SkyMode.WarpZone:
                Boreal.SetActive(true);
                Earth.SetActive(false);
                break;
        }
    }
}
