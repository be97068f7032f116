/*
 * At Start the object destroys itself when Random.Range(0, 100) returns 51 to 99, so roughly half
 * of the cars are removed. Each car that stays picks a trigger distance and a speed within the
 * configured ranges. It then drives along its forward axis while the main camera is within that
 * distance.
 */
using UnityEngine;

public class CrossingCars : MonoBehaviour {

	// Use this for initialization
	public float MinDistanceToTrigger;
	public float MaxDistanceToTrigger;
	private float DistanceToTrigger;
	public float MinSpeed;
	public float MaxSpeed;
	private float speed;

	void Start () 
	{
		if(Random.Range(0,100) > 50)
		{
			Destroy(gameObject);
		}
		DistanceToTrigger = Random.Range(MinDistanceToTrigger,MaxDistanceToTrigger);
		speed = Random.Range(MinSpeed,MaxSpeed);
	}

	// Update is called once per frame
	void Update () 
	{
		if(Vector3.Distance(Camera.main.transform.position,transform.position) < DistanceToTrigger)
		{
			transform.position = Vector3.MoveTowards(transform.position,transform.position + transform.forward ,speed*Time.deltaTime);
		}
	}
}
