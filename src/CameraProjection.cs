/*
 * In each LateUpdate, moves the camera part of the way toward a point ahead of the CannonBall
 * found at Start. The lead is the ball's velocity divided by cameraFollowDistance. The step is the
 * remaining gap divided by cameraFollowSpeed; for example, a gap of 4 with a speed of 4 moves 1
 * unit. x is then forced back to zero, so the camera only tracks height.
 */
using UnityEngine;

public class CameraProjection : MonoBehaviour {
	private GameObject myBall;
	private Vector3 projectedPosition;
	private Vector3 movingFactor;
	private Vector3 flatCamera;
	private float xDamp;
	private float yDamp;
	public float cameraFollowSpeed;
	public float cameraFollowDistance;
	// Use this for initialization
	void Start () {
		myBall = GameObject.Find ("CannonBall");
	}
	
	void LateUpdate () {
		flatCamera = transform.position;
		flatCamera.z = 0;
		projectedPosition = new Vector3 (myBall.transform.position.x, myBall.transform.position.y, 0);
		yDamp = myBall.rigidbody2D.velocity.y / cameraFollowDistance;
		xDamp = myBall.rigidbody2D.velocity.x / cameraFollowDistance;
		projectedPosition += new Vector3 (xDamp, yDamp, 0);
		movingFactor = projectedPosition - flatCamera;
		movingFactor = movingFactor / cameraFollowSpeed;
		transform.position += movingFactor;
		transform.position = new Vector3 (0, transform.position.y, transform.position.z);
	}
}
