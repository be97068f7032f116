/*
 * Keeps the object scaled to Size and centered under the main camera at a fixed Height, and
 * advances the _Phase shader global on every render. Start stores this instance in Water.water and
 * then deactivates the object until something reactivates it.
 */
using UnityEngine;

public class Water : MonoBehaviour {

	public float Size;
	public static Water water;
	float time;
	
	
	public float Height;
	
	
	// Use this for initialization
	void Start () 
	{
		water=this;
		transform.localScale = Vector3.one*Size;
		gameObject.SetActive(false);
	}
	
	void OnRenderObject()
	{

		time+= Time.deltaTime;

		Shader.SetGlobalFloat("_Phase", (time * 0.01f));

	}
	// Update is called once per frame
	void Update () 
	{
		if(Camera.main)
			transform.position=new Vector3(Camera.main.transform.position.x,Height,Camera.main.transform.position.z);
	}
}
