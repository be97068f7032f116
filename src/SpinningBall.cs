/*
 * Runs a spin wheel. A mouse press records the cursor position, and the release turns the drag
 * into torque. Once freeSpinTime runs out, FixedUpdate calls Lock every step to push the wheel
 * with growing force until the side facing the screen settles, and then StopSpin ends the spin.
 * Start spawns the input surface and links it back to this object, so BeginSpinProcess must run
 * before StartSpin.
 */
using UnityEngine;

public class SpinningBall : MonoBehaviour 
{
	private Vector3 lastPosition;
    private Rigidbody spinWheel;
    private bool stop;

    public float rotationForce;
    public float rotationMinimum;
    public float rotationMaximum;
    public float freeSpinTime;
    public float selectionTime;
    public float selectionForce;
    public float maxRotationTime;
    public GameObject input;

    private float timer;
    private float lockForce;
    private bool hasClicked;
    private bool restart;
    private enum Reward
    {
        Reward1,
        Reward2,
        Reward3,
        Reward4,
        Reward5,
        Reward6
    };

	
	// Use this for initialization
	void Start () 
	{
		spinWheel = GetComponentInChildren<Rigidbody>();
        // Raises the angular velocity cap above Unity's default so strong drags give fast spins.
        spinWheel.maxAngularVelocity = 100;
        stop = false;

        foreach (SphereCollider sc in GetComponentsInChildren<SphereCollider>())
        {
            sc.enabled = false;
        }
        // The prefab reference is replaced by its instance, which is placed 5 units behind the
        // ball along its forward axis.
        input = Instantiate(input, transform.position + (transform.forward* -5),transform.rotation) as GameObject;
        input.GetComponent<InputSurface>().Core = gameObject.transform.gameObject;
	}
	
	public void BeginSpinProcess()
	{
        // restart is set by StopSpin and never cleared in this class, so after one finished spin
        // no press is accepted.
        if (!stop && !restart)
        {
            hasClicked = true;
            Vector3 transformScreenCoordinates = Input.mousePosition;
            lastPosition = transformScreenCoordinates;
            lockForce = 0;
        }
	}
    
	public void StartSpin()
    {
        if (hasClicked)
        {
            Vector3 transformScreenCoordinates = Input.mousePosition;
            Vector3 direction = transformScreenCoordinates - lastPosition;
            // The drag length is clamped while its direction is kept. For example, with a minimum
            // of 10 and a maximum of 100, a 3-pixel drag becomes 10 and a 250-pixel drag becomes
            // 100.
            if (direction.magnitude < rotationMinimum)
            {
                direction.Normalize();
                direction *= rotationMinimum;
            }
            else if (direction.magnitude > rotationMaximum)
            {
                direction.Normalize();
                direction *= rotationMaximum;
            }

            // A vertical drag gives torque about x, and a horizontal drag gives torque about y
            // with the sign flipped.
            spinWheel.AddTorque(new Vector3(direction.y, -direction.x, 0) * rotationForce);		
            hasClicked = false;
            stop = true;

            timer = freeSpinTime;
        }
    }

	void FixedUpdate () 
	{

        if (timer > 0)
        {
            timer -= Time.deltaTime;
        }

        // Lock runs on every fixed step after the free spin ends, until StopSpin clears stop.
        if (timer <= 0 && stop)
        {
            Lock();
        }

        // Before launch and after a stop, the wheel is held still.
        if(!stop)
        {
            spinWheel.angularVelocity = Vector3.zero;
        }


    }

    private void Lock()
    {
        Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        RaycastHit hit;

        Physics.Raycast(ray, out hit);

        // The push is along the surface normal at the point the screen-centre ray hits, and its
        // strength grows each step.
        spinWheel.AddForceAtPosition(hit.normal * lockForce, hit.point);

        lockForce += Time.deltaTime * selectionForce;

        // lockForce grows by selectionForce per second, so the threshold is reached after about
        // selectionTime seconds. For example, a force of 5 and a time of 2 give 10. The facing
        // surface must also be within 10 degrees of pointing at -z.
        if(lockForce >= selectionTime * selectionForce && Vector3.Angle(hit.normal, -Vector3.forward) < 10)
        {
            StopSpin(ray, hit);
        }
    }


    private void StopSpin(Ray ray, RaycastHit hit)
    {
        stop = false;
        restart = true;

        // Sphere colliders are switched on only for this raycast and then switched off again.
        foreach (SphereCollider sc in GetComponentsInChildren<SphereCollider>())
        {
            sc.enabled = true;
        }

        Physics.Raycast(ray,out hit);


        //turn off selectors
        foreach (SphereCollider sc in GetComponentsInChildren<SphereCollider>())
        {
            sc.enabled = false;
        }

    }
}
