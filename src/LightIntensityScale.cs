/*
 * Pulses the attached light between minIntensity and maxIntensity at speed units per second,
 * reversing at each limit. Because goingUp starts false, the light dims first.
 */
using UnityEngine;

public class LightIntensityScale : MonoBehaviour {

    public float minIntensity, maxIntensity;
    private bool goingUp;

    public float speed = 2; 

    void Update () {

        if (goingUp) {
            light.intensity += Time.deltaTime * speed;
            light.intensity = Mathf.Clamp(light.intensity, minIntensity, maxIntensity);
            // Exact equality works because Clamp returns the limit itself. At speed 2 and 60 fps,
            // each step is about 0.033.
            if (light.intensity == maxIntensity) {
                goingUp = false;
            }
        }
        else {
            light.intensity -= Time.deltaTime * speed;
            light.intensity = Mathf.Clamp(light.intensity, minIntensity, maxIntensity);
            if (light.intensity == minIntensity) {
                goingUp = true;
            }
        }
	}
}
