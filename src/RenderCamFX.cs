/*
 * Makes a screen transition: at the end of a frame it copies the rendered screen into a texture
 * and shows that image on a quad in front of a new orthographic camera drawn on top. It also
 * halves the time scale and restarts the spiral shrink on the "Core" object's child. ScoreScreen
 * instead clears the sky camera to a solid colour. Start sets the static Instance and creates the
 * texture, so Transition must be called after Start.
 */
using UnityEngine;
using System.Collections;

public class RenderCamFX : MonoBehaviour {

    public Color bgColor;
    public GameObject prefab;
    public static RenderCamFX Instance;
    public Texture2D m_Texture;
    public Camera skyCam;

    private bool tog = false;
    private GameObject Go;
    private Camera cam;

    // Use this for initialization
    void Start() {
        useGUILayout = false;
        Instance = this;
        tog = true;
        m_Texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
    }

    public bool TestButton = false;

    public void ScoreScreen() {
        skyCam.clearFlags = CameraClearFlags.SolidColor;
        skyCam.backgroundColor = bgColor;
        // A culling mask of 0 renders no layers, so the sky camera shows only bgColor.
        skyCam.cullingMask = 0;
    }
    bool DoTransition = false;
    IEnumerator EndOfFrameTransition() {

        // Waiting for the end of the frame lets ReadPixels copy the finished frame instead of a
        // partly drawn one.
        yield return new WaitForEndOfFrame();
        Time.timeScale = 0.5f;

        m_Texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
        m_Texture.Apply();

        GameObject camGameObject = new GameObject();
        cam = camGameObject.AddComponent<Camera>();
        cam.transform.position = new Vector3(0.7639397f, 999.4044f, 4.326002f);
        cam.orthographic = true;
        cam.orthographicSize = 1;
        // Depth 20 makes this camera render after cameras with a lower depth, so the captured
        // image covers the scene.
        cam.depth = 20;
        cam.clearFlags = CameraClearFlags.SolidColor;
        cam.backgroundColor = bgColor;
        cam.transform.Rotate(new Vector3(0, 180, 0));


        Go = (GameObject)Instantiate(prefab, camGameObject.transform.position + camGameObject.transform.forward, camGameObject.transform.rotation);
        Go.renderer.sharedMaterial.SetTexture(0, m_Texture);
        // The x scale is the screen aspect ratio, so the image keeps its proportions. For example,
        // 1920x1080 gives about 1.78.
        Go.transform.localScale = new Vector3((float)Screen.width / (float)Screen.height, 1, 1);

        // Each lookup is null-checked, so the transition still runs when there is no Core, Spiral
        // or ShrinkSpiral.
        GameObject Core = GameObject.Find("Core");
        if (Core) {
            Transform Spiral = Core.transform.FindChild("Spiral");
            if (Spiral) {
                ShrinkSpiral ShrinkS = Spiral.GetComponent<ShrinkSpiral>();
                if (ShrinkS) {
                    ShrinkS.StartAnim();
                }
            }
        }

        yield return 0;


    }

    public void Transition() {
        StartCoroutine(EndOfFrameTransition());
    }

}
