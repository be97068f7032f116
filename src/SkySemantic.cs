/*
 * Every frame, also in edit mode, publishes this transform's forward direction as the global
 * shader vector Sun, with w set to 1.
 */
using UnityEngine;

//Sends info about the sun to the sky shader
[ExecuteInEditMode]
public class SkySemantic : MonoBehaviour {
	
	private void Start () {
	}
	
	// Update is called once per frame
	private void Update () {
		Shader.SetGlobalVector("Sun", new Vector4(transform.forward.x, transform.forward.y, transform.forward.z, 1.0F));
	}
	
}
