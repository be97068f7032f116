/*
 * Runs in both edit mode and play mode on an object with a Camera, and publishes shader-wide
 * values every frame. Start caches the camera's per-layer cull distances. Update then lifts layer
 * 3's limit, rebuilds the saturation matrix, publishes the player's position, advances the
 * cinematic curve, and pushes the inspector-tuned noise, fresnel and grid parameters plus the
 * camera position as shader globals.
 */
using UnityEngine;
 
[ExecuteInEditMode]
public class GlobalSemantics : MonoBehaviour {
    public Vector4 PlayerPosition;
    public float GlobalSaturation;
    public float DampLe_Nothing = 0f;
    /// <summary>
    /// Eases from 0 at time 0 to 1 at 2 seconds. PlayCinematic adds a key at 4.2 seconds that
    /// brings the value back to 0.
    /// </summary>
    public AnimationCurve curveCinematicPercent = AnimationCurve.EaseInOut(0,0,2f,1);
    public float InGameTargetDistanceValue = 0f;
    public float CinematicTargetDistanceValue;
    public float CinematicPercent = 0;
    public float Le_NothingRadius = 0;
    public float _3dNoiseSize;
    public float _SinFreq;
    public float _FresnelPower;
    public float _FresnelIntensity;
    public float _Freq;
    public float _GridSize;
    public float _Pow;
    public float _Magnitude;
    public float _Clip;
    public float _Distance;

    private bool CinematicStarted = false;
    private float CinematicTimer = 0;
    private float vel = 0;
    private float Energie = 0;

    /// <summary>
    /// Filled in Start. Update changes this cached array and assigns it back to the camera every
    /// frame.
    /// </summary>
    private float[] cullDistances = null;


    // ============ SATURATION MATRIX ================
    public float a;
    public float b;
    public float c;
    public float d;
    public float e;
    public float f;
    public float g;
    public float h;
    public float i;

    /// <summary>
    /// When false, SetSaturation does not derive the a–i entries from GlobalSaturation. It
    /// publishes whatever values a–i hold from the inspector.
    /// </summary>
    public bool UseSaturationMatrix = false;

    void Start()
    {
        cullDistances = camera.layerCullDistances;
    }

    void Update()
    {
        // float.MaxValue gives layer 3 an effectively unlimited per-layer cull distance.
        cullDistances[3] = float.MaxValue;
        camera.layerCullDistances = cullDistances;
        SetSaturation();
        Le_NothingSemantics();
        GetPlayerPos();
        Cinematic();
        Shader.SetGlobalFloat("_3dNoiseSize", _3dNoiseSize);
        Shader.SetGlobalFloat("_SinFreq", _SinFreq);
        Shader.SetGlobalFloat("_FresnelPower", _FresnelPower);
        Shader.SetGlobalFloat("_FresnelIntensity", _FresnelIntensity);
        // w = 1 marks the value as a point rather than a direction.
        Shader.SetGlobalVector("CamPos", new Vector4(transform.position.x, transform.position.y, transform.position.z, 1));
        Shader.SetGlobalFloat("_Freq", _Freq);
        Shader.SetGlobalFloat("_GridSize", _GridSize);
        Shader.SetGlobalFloat("_Pow", _Pow);
        Shader.SetGlobalFloat("_Magnitude", _Magnitude);
        Shader.SetGlobalFloat("_Clip", _Clip);
        Shader.SetGlobalFloat("_Distance", _Distance);
        // Skipped when no camera is tagged MainCamera.
        if (Camera.main)
            Shader.SetGlobalVector("CameraRightVector", new Vector4(Camera.main.transform.right.x, Camera.main.transform.right.y, Camera.main.transform.right.z));


    }

    /// <summary>
    /// The radius target is 6 while the player is alive and recovering, and 0 otherwise. That
    /// target is blended toward 20 by CinematicPercent, and Le_NothingRadius eases toward the
    /// result over about 0.4 s, with vel holding the damping velocity. For example, a
    /// CinematicPercent of 0.5 while not recovering gives a target of 10.
    /// </summary>
    void SetDistance()
    {
        if (Player.Instance.InRecovery && Player.Instance.Alive)
        {
            InGameTargetDistanceValue = 6;
        }
        else
        {
            InGameTargetDistanceValue = 0;
        }

        CinematicTargetDistanceValue = 20f;

        float TargetDist = Mathf.Lerp(InGameTargetDistanceValue, CinematicTargetDistanceValue, CinematicPercent);

        Le_NothingRadius = Mathf.SmoothDamp(Le_NothingRadius, TargetDist, ref vel, 0.4f);
    }

    /// <summary>
    /// Resets the percent to 0 and turns on the timer-driven sampling in Cinematic. The 4.2 s key
    /// returns the curve to 0 after its peak at 2 s.
    /// </summary>
    public void PlayCinematic()
    {
        curveCinematicPercent.AddKey(4.2f, 0);
        CinematicPercent = 0;
        CinematicTimer = 0;
        CinematicStarted = true;
    }

    void Cinematic()
    {
        if (CinematicStarted)
        {
            CinematicTimer += Time.deltaTime;
            // Samples the curve at the seconds elapsed since CinematicStarted was set. The value
            // rises to 1 at 2 s and falls back to 0 by 4.2 s.
            CinematicPercent = curveCinematicPercent.Evaluate(CinematicTimer);
        }

      
    }

    void Le_NothingSemantics()
    {
    }

    void GetPlayerPos()
    {
        // The test on Visual fails for a destroyed Unity object. In that case the last published
        // position stays in effect.
        if (Player.Instance != null && Player.Instance.Visual)
        {
            Vector3 pos = Player.Instance.Visual.transform.position;
            PlayerPosition = new Vector4(pos.x, pos.y, pos.z, 1);
            Shader.SetGlobalVector("_PlayerPosition", PlayerPosition);
        }


    }

    /// <summary>
    /// Publishes the fraction last computed by CurveSemantics, together with the camera-to-world
    /// matrix.
    /// </summary>
    void EnergieSemantics()
    {
        Shader.SetGlobalFloat("_Energie", Energie);
        Shader.SetGlobalMatrix("_Camera2World", camera.cameraToWorldMatrix);
    }

    void CurveSemantics()
    {
        if (Manager<EnergyManager>.Instance == null)
            return;

        // Energy as a fraction of maxEnergy. For example, 30 out of 120 gives 0.25.
        Energie = Manager<EnergyManager>.Instance.Energy / Manager<EnergyManager>.Instance.maxEnergy;

    }

    void SetSaturation()
    {

        // A negative value is written back into the field as 0. There is no upper limit, so values
        // above 100 push saturation beyond the original colors.
        if (GlobalSaturation < 0)
            GlobalSaturation = 0;

        // GlobalSaturation is a percentage: 100 gives the identity matrix and 0 gives full
        // grayscale. The red, green and blue weights sum to 1, so the gray keeps overall
        // brightness.
        float satura = GlobalSaturation / 100;

        //================= CHANGE SATURATION MATRIX  ===============


        float red = 0.3086f;
        float green = 0.6094f;
        float blue = 0.0820f;
        if (UseSaturationMatrix)
        {
            // Each entry is the channel weight times (1 − s), and the diagonal also gets + s. For
            // example, s = 0.5 gives a = 0.6543 and b = c = 0.1543.
            a = (1 - satura) * red + satura;
            b = (1 - satura) * red;
            c = (1 - satura) * red;

            d = (1 - satura) * green;
            e = (1 - satura) * green + satura;
            f = (1 - satura) * green;

            g = (1 - satura) * blue;
            h = (1 - satura) * blue;
            i = (1 - satura) * blue + satura;
        }


        // Red-derived entries fill column 0, green column 1 and blue column 2. The fourth row and
        // the fourth column are all zero.
        Matrix4x4 M;
        M = new Matrix4x4();
        M.m00 = a;
        M.m10 = b;
        M.m20 = c;
        M.m30 = 0;

        M.m01 = d;
        M.m11 = e;
        M.m21 = f;
        M.m31 = 0;

        M.m02 = g;
        M.m12 = h;
        M.m22 = i;
        M.m32 = 0;

        M.m03 = 0;
        M.m13 = 0;
        M.m23 = 0;
        M.m33 = 0;
      



      
        Shader.SetGlobalMatrix("SaturationMatrix", M);


    }
}
