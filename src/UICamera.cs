/*
 * A camera that builds its BSFManager movie on the first Update from swfName and scaleMode. When
 * the manager raises OnInitCompleted, it marks the UI ready and shows the LOADING waiter. Awake
 * keeps the object across scene loads. Dispose destroys the manager, clears it and destroys the
 * object.
 */
using UnityEngine;
using Scaleform;

public class UICamera : BaseCamera
{
	public static Vector2 flashResolution = new Vector2(640, 1136);

    public BSFManager manager;
    public string swfName;
    public ScaleModeType scaleMode;
	public bool forceHudOnStart;
	
	private bool onUIReady = false;
    public bool IsUIReady 
	{
		get
		{
			return onUIReady;
		}
	}
	
	public override void Awake()
	{
        base.Awake();
        DontDestroyOnLoad(gameObject);
	}
	
	public void Dispose()
	{
		manager.Destroy();
		manager = null;
		
		Destroy(gameObject);
	}

    public override void Update()
    {
		// Once the UI is ready, a null manager is not built again, so this runs until the first
		// manager exists.
		if(manager == null && onUIReady == false)
		{
	        SFManager.SetDefaultFontLib("fontsLib.swf");
		
	        SFMovieCreationParams movieParams = SFCamera.CreateMovieCreationParams(swfName, 1);
	        movieParams.IsInitFirstFrame = true;
			movieParams.TheScaleModeType = scaleMode;
			
			manager = BSFManager.Create(this, movieParams);
			// The handler is attached after Create returns, so readiness depends on
			// OnInitCompleted firing after this line.
			manager.OnInitCompleted += new GenericEventHandler(OnUIReady);
		}
		
		base.Update();
	}
	
	void OnUIReady()
	{
		onUIReady = true;
		
		//show loader
		Waiter loadingWait = new Waiter();
		loadingWait.Init(UIScreenDefinition.LOADING);
		// Registers the waiter as Default before ShowWaiter, which asks for it by that same type.
		WaitingManager.Instance.AddWaiter(loadingWait, WaiterType.Default);
		WaitingManager.Instance.ShowWaiter("Intro", WaiterType.Default);
	}
}
