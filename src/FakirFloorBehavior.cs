/*
 * Keeps its parent at the player's sideways position on the path and drives the parent's box
 * collider as a floor. Start subscribes to the player's ground touches and clears automate. With
 * automate set, the player's trigger entry raises the collider to upPosition and starts a maxTime
 * timer that lowers and disables it, and touching ground not tagged FakirFloor lowers and
 * re-enables it. Without automate, the collider is disabled once the player is airborne.
 */
using UnityEngine;

public class FakirFloorBehavior : MonoBehaviour
{
	public float maxTime;
	public bool automate;

	private float currentTime;
	private bool isActive;

	private BoxCollider parentCollider;

	public Vector3 downPosition;
	public Vector3 upPosition;

	private Player player { get { return Player.Instance; } }

	private Transform childTransform { get { return transform.GetChild(0); } }

	void Start()
	{
		parentCollider = transform.parent.GetComponent<BoxCollider>();
		player.OnTouchGround += CheckGroundForReset;
		automate = false;
	}

	void OnDestroy()
	{
		if(player != null)
			player.OnTouchGround -= CheckGroundForReset;
	}

	void Update()
	{
		transform.parent.position = player.pathProjection;
		transform.parent.position += transform.parent.right * player.GetDistanceFromCenter();
        transform.parent.up = player.pathNormal;

		if(isActive && automate)
		{
			currentTime += Time.deltaTime;

			if(currentTime >= maxTime)
			{
				Reset();
				parentCollider.enabled = false;
			}
		}
		else if(player.Machine.CurrentState is PlayerAirState && !isActive && !automate)
		{
			parentCollider.enabled = false;
		}
	}

	void OnTriggerEnter(Collider objectToCollide)
	{
		if(objectToCollide.tag == "Player" && automate)
		{
			isActive = true;
			parentCollider.center = upPosition;
		}
	}

	void CheckGroundForReset(object sender, Collider value)
	{
		if(value.tag != "FakirFloor" && automate)
		{
			Reset();
			parentCollider.enabled = true;
		}
	}

	void Reset()
	{
		isActive = false;
		currentTime = 0.0f;
		parentCollider.center = downPosition;
	}
}
