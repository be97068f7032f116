/*
 * Bobs the object up and down around its starting local position. The offset is sin(Time.time ×
 * Freq) × Amp.
 */
using UnityEngine;

public class FloatingIsland : MonoBehaviour {

	private Vector3 StartPos;
	public float Amp = 0.8f ;
	public float Freq = 0.5f;

	// Use this for initialization
	void Start () 
	{
		StartPos=transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.localPosition = StartPos + Vector3.up*Mathf.Sin(Time.time*Freq)*Amp;
		
	}
}
