/*
 * Ripples a mesh each frame by raising every vertex along a sine wave phased by time and by its
 * rest coordinates.
 */
using UnityEngine;

public class SinusCurveModifier : MonoBehaviour
{
	public float scale = 10.0f;
	public float speed = 1.0f;
	
	private Vector3[] baseHeight;
	
	void Update ()
	{
		Mesh mesh = gameObject.GetComponent<MeshFilter>().mesh;
		
		// Captured once, so each frame offsets the rest positions rather than compounding earlier
		// offsets.
		if (baseHeight == null)
			baseHeight = mesh.vertices;
		
		Vector3[] vertices = new Vector3[baseHeight.Length];
		
		for(int i=0;i < vertices.Length; i++)
		{
			Vector3 vertex = baseHeight[i];
			
			vertex.y+= Mathf.Sin(Time.time * speed + baseHeight[i].x + baseHeight[i].y + baseHeight[i].z) * scale;
			
			vertices[i] = vertex;
		}
		
		mesh.vertices = vertices;
		mesh.RecalculateNormals();
	}
}
