/*
 * Trigger volume that changes the main camera's context when an object tagged "Player" enters it
 * and, optionally, leaves it. On entry it finds the CameraBehaviour on Camera.main and starts an
 * additive or a normal transition to InContext. On exit, depending on the flags, it removes the
 * additive layer, returns to the behaviour's Default context, or transitions to OutContext. The
 * helper methods decide which exit options apply in the inspector.
 */
using UnityEngine;

[AdvancedInspector]
public class CameraTransition : MonoBehaviour
{
	[SerializeField] private float transitionInTime;
	[SerializeField] private bool transitionOnExit = true;
	[SerializeField] private float transitionOutTime;
	[SerializeField] private bool additiveTransition;
	[SerializeField] private bool defaultContextOnExit = true;
	
	[SerializeField] private CameraContext inContext;

	[SerializeField] private CameraContext outContext;

	/// <summary>
	/// True from a handled player entry until its exit; while set, a second entry does not start
	/// another transition.
	/// </summary>
	private bool inside;
	private CameraBehaviour cameraBehaviour;
	
	[Inspect]
	public float TransitionInTime
	{
		get { return transitionInTime; }
		set { transitionInTime = Mathf.Clamp(value, 0.0f, float.MaxValue); }
	}

	[Inspect]
	public bool TransitionOnExit
	{
		get { return transitionOnExit; }
		set { transitionOnExit = value; }
	}

	[Inspect("IsTransitionOnExit")]
	public float TransitionOutTime
	{
		get { return transitionOutTime; }
		set { transitionOutTime = Mathf.Clamp(value, 0.0f, float.MaxValue); }
	}

	public bool IsTransitionOnExit()
	{
		return transitionOnExit;
	}

	[Inspect("IsTransitionOnExit", true)]
	public bool DefaultContextOnExit
	{
		get { return defaultContextOnExit; }
		set { defaultContextOnExit = value; }
	}

	[Inspect]
	public bool AdditiveTransition
	{
		get { return additiveTransition; }
		set { additiveTransition = value; }
	}

	[Inspect]
	public CameraContext InContext
	{
		get { return inContext; }
		set { inContext = value; }
	}

	[Inspect("OutContextVisible")]
	public CameraContext OutContext
	{
		get { return outContext; }
		set { outContext = value; }
	}

	/// <summary>
	/// OutContext is used only on this branch of OnTriggerExit: exit transitions are on, the
	/// transition is not additive, and the default context is not chosen.
	/// </summary>
	public bool OutContextVisible()
	{
		return transitionOnExit && !additiveTransition && !defaultContextOnExit;
	}

	void OnTriggerEnter(Collider collider)
	{
		if(inside)
		{
			return;
		}
		
		// Get behaviour.
		if(Camera.main == null)
		{
			return;
		}
		
		// Looked up for any entering collider before the tag test, and kept for use in
		// OnTriggerExit.
		cameraBehaviour = Camera.main.gameObject.GetComponent<CameraBehaviour>();
		if(cameraBehaviour == null)
		{
			return;
		}

		// Add transition.
		if(collider.tag == "Player")
		{
			if(additiveTransition)
			{
				cameraBehaviour.AdditiveTransition(inContext, transitionInTime);
			}
			else
			{
				cameraBehaviour.Transition(inContext, transitionInTime);
			}

			inside = true;
		}
	}

	void OnTriggerExit(Collider collider)
	{
		// When exit transitions are off, a player exit only clears inside, so the next entry
		// transitions again.
		if(!transitionOnExit && collider.tag == "Player")
		{
			inside = false;
		}

		// The exit is ignored when no entry was handled or no CameraBehaviour was found.
		if(!transitionOnExit || !inside || cameraBehaviour == null)
		{
			return;
		}
		
		if(collider.tag == "Player")
		{
			if(additiveTransition)
			{
				cameraBehaviour.RemoveAdditive(transitionOutTime);
			}
			else if(defaultContextOnExit)
			{
				cameraBehaviour.Transition(cameraBehaviour.Default, transitionOutTime);
			}
			else
			{
				cameraBehaviour.Transition(outContext, transitionOutTime);
			}
			
			inside = false;
		}
	}

	void OnDrawGizmos()
	{
		Gizmos.color = new Color(0, 1, 0, 0.5f);
		// The cube is a fixed 1-unit box at the object's position, whatever size the trigger
		// collider has.
		Gizmos.DrawCube(transform.position, new Vector3(1, 1, 1));
	}
}
