/*
 * Each frame, also in the editor, publishes four transforms' world positions as global shader
 * vectors PointA to PointD with w set to 1.
 */
using UnityEngine;

[ExecuteInEditMode]
public class VoronoiPoints : MonoBehaviour {
    public Transform PointA;
    public Transform PointB;
    public Transform PointC;
    public Transform PointD;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Every point must be assigned, since each position is read without a check.
        Shader.SetGlobalVector("PointA", new Vector4(PointA.position.x, PointA.position.y, PointA.position.z, 1));
        Shader.SetGlobalVector("PointB", new Vector4(PointB.position.x, PointB.position.y, PointB.position.z, 1));
        Shader.SetGlobalVector("PointC", new Vector4(PointC.position.x, PointC.position.y, PointC.position.z, 1));
        Shader.SetGlobalVector("PointD", new Vector4(PointD.position.x, PointD.position.y, PointD.position.z, 1));
	}
}
