/*
 * Abstract Scaleform camera that, on Start, sets the license key and texture count and then runs
 * Initialize as a coroutine; LoadViews hands screen definitions to BSFManager one per frame and
 * reports when all of them are loaded.
 */
using UnityEngine;
using System.Collections;

namespace Scaleform
{
public abstract class BaseCamera : SFCamera 
{
	public SFManager SFManager
	{
		get
		{
			return SFCamera.SFMgr;
		}
	}
	public virtual void Awake()
    {
    }
	public void Start ()
	{
		SF_SetKey("YOUR_SCALEFORM_LICENSE_KEY");
		SF_SetTextureCount (500);
		StartCoroutine(Initialize());
	}
	
	public virtual void Update()
	{
		base.Update();
	}

	public void LoadViews(UIScreenDefinition[] definitions)
	{
		StartCoroutine (AsyncLoadViews(definitions));
	}
	IEnumerator AsyncLoadViews(UIScreenDefinition[] definitions)
	{
		foreach(UIScreenDefinition definition in definitions)
		{
			BSFManager.Instance.LoadView(definition);
			// Yielding spreads the loads over frames, and ViewsLoaded runs only after the last
			// definition.
			yield return null;
		}
		BSFManager.Instance.ViewsLoaded();
	}
}
}
