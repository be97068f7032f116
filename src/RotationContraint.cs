/*
 * Each frame copies the main camera's rotation so this object faces the same way as the camera.
 */
using UnityEngine;

public class RotationContraint : MonoBehaviour {

	void Update () {
		if(Camera.main != null)
		{
			transform.rotation = Camera.main.transform.rotation;
		}
	}
}
