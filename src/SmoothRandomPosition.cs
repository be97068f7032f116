/*
 * Makes an object drift around its start position by adding a smooth random offset from
 * SmoothRandom, scaled per axis by range.
 */
using UnityEngine;

public class SmoothRandomPosition : MonoBehaviour
{
	public float speed = 1.0f;
	public Vector3 range = new Vector3(1.0f,1.0f,1.0f);
	
	private Vector3 position;
	
	void Start ()
	{
	    position = transform.position;
	}
	
	void Update ()
	{
	    transform.position = position + Vector3.Scale(SmoothRandom.GetVector3(speed),range);
	}
}
