using UnityEngine;

/// <summary>
/// Am I on screen.
/// This is supposed to be attached to enemies etc. to let them know if they are visible to the main camera or not.
/// </summary>
public class AmIOnScreen : MonoBehaviour
{	
	public void Init()
	{
		Invoke("DoAwakeAndStart", 0f);
	}
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void  DoAwakeAndStart()
	{
		selfTransform = transform;	
	}
	
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		Invoke("CheckOnScreen", Random.Range(2,4));
	}

	/// <summary>
	/// The distance to check a position against.
	/// The object is considered seen by the camera if this instance is closer 
	/// to the camera than this far away.
	/// </summary>
	public  float distance = 35f;
	
	/// <summary>
	/// Checks on screen.
	/// </summary>
	private void CheckOnScreen()
	{
		isSeenByCam = IsSeenByCam(selfTransform.position, distance);
		
		if (Application.loadedLevel!= 3)
		{
			if (isSeenByCam == true)
			{
				wasOutOfScreen = false;
				count = 0;
			}
			else
			{
				if (wasOutOfScreen == true)
				{
					++count;
					if (count == 1)
						Invoke("Die", destroyTimer);
				}
				
				wasOutOfScreen = true;
			}
		}
		else
		{
			if (isSeenByCam == true)
			{
				if (wasOutOfScreen == true)
				{
					wasOutOfScreen = false;
				}
			}
			else
			{
				if (wasOutOfScreen == false)
				{
					wasOutOfScreen = true;
				}
			}
		}
		
		Invoke("CheckOnScreen", Random.Range(2,4));
	}
	
	/// <summary>
	/// Is Seen By Cam.
	/// </summary>
	/// <returns>
	/// Whether this object was seen by the main camera at the last check.
	/// </returns>
	public bool IsSeenByCam()
	{	
		return isSeenByCam;
	}
	
	/// <summary>
	/// Determines whether the specified position distance is seen by the main camera.
	/// </summary>
	/// <returns>
	/// <c>true</c> if the specified position distance is seen by cam; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='position'>
	/// the position to check.
	/// </param>
	/// <param name='distance'>
	/// The distance to check the position against: is the point closer than this distance to the camera.
	/// </param>
	public static bool IsSeenByCam(Vector3 position, float distance)
	{
		if (Camera.main == null)
		{
			return false;
		}
		else
		{
			Vector3 pos = Camera.main.WorldToViewportPoint(position);
			
			return (pos.x >= (0 - 0.09f) && pos.x <= (1f) && pos.y >= (0 - 0.15f) && pos.y <= (1f) && pos.z >= 0 && pos.z <= distance);
		}
	}
	
	private const float destroyTimer = 5f;
	private const int maxCount = 1;
	
	private Transform transObject;
	private bool wasOutOfScreen;
	private int count;
	private Transform selfTransform;
	private bool isSeenByCam;
}
