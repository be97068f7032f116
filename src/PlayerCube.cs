/*
 * Moves a physics cube sideways. With AI set it patrols between x = -5 and x = 5, and arrow keys
 * override that direction each physics step. A jump adds jumpForce upward when the up key is held
 * and y has not changed since the last step. It also jumps automatically when autoJump is set and
 * the drop since the last step exactly equals playerToFloor.
 */
using UnityEngine;

public class PlayerCube : MonoBehaviour {
	private float move;
	private bool onTheFloor;
	private float lastY;
	public float maxSpeed;
	public float jumpForce;
	public bool goRight;
	public bool autoJump;
	public bool AI;
	public float playerToFloor;
	public float yToLastY;

	// Use this for initialization
	void Start () {
		goRight = true;
	}
	
	// Update is called once per frame
	void Update () {
	}
	void FixedUpdate () {
		if (transform.position.x > 5f) {
			goRight = false;
		}
		else if (transform.position.x < -5f) {
			goRight = true;
		}
		move = 0.0f;
		if (goRight && AI) {	
			move = 1;
		}
		else if (AI) {
			move = -1;
		}
		if(Input.GetKey( KeyCode.RightArrow)){
			move = 1.0f;
		}
		// Left is checked after right, so holding both keys moves left.
		if(Input.GetKey( KeyCode.LeftArrow)){
			move = -1.0f;
		}
		if(Input.GetKey( KeyCode.UpArrow))
		{
			if(lastY - transform.position.y == 0)
			{
				rigidbody2D.AddForce (new Vector2(0, jumpForce));
				UDebug.Log("up");
			}
		}
		yToLastY = lastY - transform.position.y;
		if(lastY - transform.position.y == playerToFloor && autoJump)
		{
			rigidbody2D.AddForce (new Vector2(0, jumpForce));
			UDebug.Log("everybody get on the floor");
		}
		// Horizontal velocity is replaced every step, while vertical velocity is left to physics.
		rigidbody2D.velocity = new Vector2 (move * maxSpeed, rigidbody2D.velocity.y);
		lastY = transform.position.y;
	}
}
