/*
 * Turns particle emitters on while the main camera is closer than distance and off otherwise,
 * checking every frame; the enabled field mirrors that state.
 */
using UnityEngine;

[AdvancedInspector]
public class SelfActivateFX : CachedMonoBehaviour {
	[ReadOnly, Inspect] public bool enabled = false;
	
	[Inspect, AllowSceneObject] public ParticleSystem[] systems;
	
    private GameObject cameraGO = null;
	
	[Inspect] public float distance = 0f;
	private float sqrdistance = 0f;
	
	void Start ()
	{
		Disable();
		
		// Squared once so Update can compare sqrMagnitude without a root; later changes to
		// distance are ignored, and a distance of 0 keeps emission off.
		sqrdistance = distance * distance;
	}

    void Update()
    {
        // Until a main camera exists, look it up and skip the check for that frame.
        if (cameraGO == null || cameraGO.gameObject == null || !cameraGO.gameObject)
        {
            if (Camera.main != null)
            {
                cameraGO = Camera.main.gameObject;
            }
            return;
        }

        if ((transform.position - cameraGO.transform.position).sqrMagnitude < sqrdistance)
        {
            Enable();
        }
        else
        {
            Disable();
        }
    }
	
	private void Disable()
	{
		enabled = false;
		
		foreach (ParticleSystem system in systems)
		{
			if (system != null)
			{
				system.enableEmission = false;
			}
		}
	}
	
	private void Enable()
	{
		enabled = true;
		
		foreach (ParticleSystem system in systems)
		{
			if (system != null)
			{
				system.enableEmission = true;
			}
		}
	}
}
