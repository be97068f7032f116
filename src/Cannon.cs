/*
 * Swings the cannon back and forth while animate is set. On a mouse release over an object tagged
 * Cannon, it fires the scene's CannonBall once, and it cannot fire again until reset is called.
 * The swing limits and the launch direction both use the z component of the rotation quaternion,
 * not an angle in degrees.
 */
using UnityEngine;

public class Cannon : MonoBehaviour {
	private float rotateMove;
	private bool fired;
	public bool animate;
	public bool rotateRight;
	public float rotationFactor;
	private float totalForce;
	public float cannonForce;
	public float energyFactor;
	public float cannonAngle;
	public float maxForce = 2000f;
	
	// Use this for initialization
	void Start () {
		animate = false;
		fired = false;
	}
	
	void Update () {
		//check if touch on cannon
		RaycastHit2D info = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero);
		// A raycast with a zero direction only hits colliders under the pointer's world point.
		if (info.collider != null && info.transform.tag == "Cannon" && Input.GetMouseButtonUp (0)) {
			shoot ();
		}
	}

	void FixedUpdate () {
		//rotate checks
		if (transform.rotation.z < -1*cannonAngle) {
			rotateRight = false;
		}
		if (transform.rotation.z > cannonAngle) {
			rotateRight = true;
		}		
		//ccw 1 cw -1
		if (rotateRight) {
			rotateMove = -1;
		} else {
			rotateMove = 1;
		}
		if (animate)
			transform.Rotate (new Vector3 (
				transform.rotation.x, 
				transform.rotation.y, 
				rotationFactor * rotateMove)
			);
	}

	void shoot() {
		// fired stays set until reset is called, which CannonBall does when the ball lands.
		if (!fired) {
			fired = true;
			GameObject ball = GameObject.Find ("CannonBall");
			//measure offset of rotation
			float x = Mathf.Sin (transform.rotation.z * 2);
			float y = Mathf.Cos (transform.rotation.z * 2);
			Vector3 moveVector = new Vector3 (-x, y, 0);
			// For example, a cannonForce of 1500 and an energyFactor of 80 give 2300, which is
			// clamped to the default maxForce of 2000.
			totalForce = cannonForce + (energyFactor * 10);
			if (totalForce > maxForce) {
				totalForce = maxForce;
			}
			//turn on physics
			ball.rigidbody2D.isKinematic = false; 
			ball.rigidbody2D.AddForce (moveVector * totalForce);
			// Clearing animate stops the swing after the shot.
			animate = false;
		}
	}
	public void reset() {
		fired = false;
	}

	public bool HasLaunched()
	{
		return fired;
	}
}
