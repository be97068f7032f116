/*
 * Each frame sets only this transform's z roll: its current roll plus speed times frame time and the
 * device's sideways acceleration, wrapped by % 360.
 */
using UnityEngine;

public class RotateCamera : MonoBehaviour {

    Transform selfTransform;

    public float speed =10;
    void Awake () {
        selfTransform = transform;

	}
	
	// Update is called once per frame
    void Update()
    {
        selfTransform.localEulerAngles = Vector3.forward * ((selfTransform.localEulerAngles.z + speed * Time.deltaTime * Input.acceleration.x) % 360);
    }
}
