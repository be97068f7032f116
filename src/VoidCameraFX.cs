/*
 * Spawns the void effect as a child of this camera just past its near clip plane, scaled to the
 * screen aspect, and keeps its ParticleSystem. The particles play when the player enters recovery
 * and stop when recovery ends.
 */
using UnityEngine;

public class VoidCameraFX : MonoBehaviour {

	public GameObject VoidCameraFXGO;

	public ParticleSystem StumbleParticles;

    private bool played;
	void Start () 
	{
        if (VoidCameraFXGO)
        {
            GameObject voidGO = Instantiate(VoidCameraFXGO) as GameObject;
            voidGO.name = "VoidCameraFX";
            voidGO.transform.parent = transform;
            // The 0.01 offset keeps the effect from being clipped by the near plane.
            voidGO.transform.localPosition = Vector3.forward * (camera.nearClipPlane + 0.01f);
            voidGO.transform.localRotation = Quaternion.identity;

            float ratio = (float)Screen.width / (float)Screen.height;
            float scale = 2.2f;

            // For example, on a 16:9 screen x is about 3.91, while y and z are 2.2.
            voidGO.transform.localScale = new Vector3(ratio * scale, 1 * scale, 1 * scale);

            StumbleParticles = voidGO.GetComponent<ParticleSystem>();

        }

	}

	void Update ()
    {
        if (Player.Instance)
        {
            // played makes Play and Stop run once per change of state, not every frame.
            if (Player.Instance.InRecovery && !played)
            {
                played = true;
                StumbleParticles.Play();
            }
            else if (!Player.Instance.InRecovery && played)
            {
                played = false;
                StumbleParticles.Stop();
            }
        }
	}
}
