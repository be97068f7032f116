using UnityEngine;

/// <summary>
/// Updates the inverted matrix for world space calculations.
/// </summary>
[ExecuteInEditMode]
public class _NothingMatrix : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		Shader.SetGlobalMatrix("_Nothing2World",transform.worldToLocalMatrix);
	}
	
}
