/*
 * Every frame, in edit mode too, this publishes the SaturationMatrix shader global from the
 * percentage satura. At 100 the colors are unchanged, and at 0 each channel becomes the same
 * weighted gray. It uses the same weights and layout as GlobalSemantics.SetSaturation, so
 * whichever of the two runs later in a frame sets the value that shaders see.
 */
using UnityEngine;

[ExecuteInEditMode]

public class SaturationGlobalMatrix : MonoBehaviour {

	public float satura;


	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(satura<0)
			satura=0;
		
		float Satura = satura / 100;

		float red = 0.3086f;
		float green = 0.6094f;
		float blue = 0.0820f;
		
		float a = (1 - Satura) * red + Satura;
		float b = (1 - Satura) * red;
		float c = (1 - Satura) * red;
		
		float d = (1 - Satura) * green;
		float e = (1 - Satura) * green + Satura;
		float f = (1 - Satura) * green;
		
		float g = (1 - Satura) * blue;
		float h = (1 - Satura) * blue;
		float i = (1 - Satura) * blue + Satura;
		
		
		Matrix4x4 TransMat;
		TransMat = new Matrix4x4();
		TransMat.m00 = a;
		TransMat.m10 = b;
		TransMat.m20 = c;
		TransMat.m30 = 0;
		
		TransMat.m01 = d;
		TransMat.m11 = e;
		TransMat.m21 = f;
		TransMat.m31 = 0;
		
		TransMat.m02 = g;
		TransMat.m12 = h;
		TransMat.m22 = i;
		TransMat.m32 = 0;
		
		TransMat.m03 = 0;
		TransMat.m13 = 0;
		TransMat.m23 = 0;
		TransMat.m33 = 0;
		
		
		Shader.SetGlobalMatrix("SaturationMatrix",TransMat);
	}
}
