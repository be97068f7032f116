/*
 * Lets the player steer the launched ball sideways with touch once it starts falling, pushing it
 * toward the side where the first touch is. On hitting an object tagged ground, it parks the ball
 * at (0,0,1) as kinematic, re-arms the cannon and asks the score manager to grade the shot.
 */
using UnityEngine;

public class CannonBall : MonoBehaviour {
	private float move;
	private float lastY;
	public float moveForce;
	public bool canMove;
	Cannon myCannon;
	private float moveValue;
	GameObject manager;

	// Use this for initialization
	void Start () {
		moveValue = 0.0f;
		canMove = false;
		myCannon = (Cannon)FindObjectOfType(typeof(Cannon));
		manager = GameObject.Find("CannonScoreManager");
	}
	
	void FixedUpdate () {
		// canMove turns on when y drops between physics steps, that is, after the ball's peak.
		// Only a ground hit turns it off again.
		if (transform.position.y - lastY < 0) {
			canMove = true;
		}
		if (Input.touches.Length > 0 && myCannon.HasLaunched() && canMove) {
			// Both points are compared in viewport x, so the push goes toward the touch.
			if(Camera.main.WorldToViewportPoint (transform.position).x < Camera.main.ScreenToViewportPoint(Input.touches[0].position).x)
			{
				moveValue = 1;
			}
			else
			{
				moveValue = -1;
			}
			rigidbody2D.AddForce(new Vector2(moveValue * moveForce, 0));
		}
		lastY = transform.position.y;
	}

	void OnCollisionEnter2D(Collision2D hit)
	{
		if(hit.gameObject.tag == "ground")
		{
			transform.position = new Vector3(0, 0, 1);
			rigidbody2D.isKinematic = true;
			rigidbody2D.velocity = Vector2.zero;
			canMove = false;
			myCannon.reset();
			manager.GetComponent<CannonScoreManager>().setResult();
		}
	}

}
