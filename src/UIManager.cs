/*
 * Holds the UI settings and builds the UICamera on the first Update in play mode, so Camera is
 * null until then.
 */
using UnityEngine;

public class UIManager : Manager<UIManager>
{
	private UICamera camera;

	public Scaleform.ScaleModeType scaleMode;

	public string SWFName = "flash\\game_code.swf";

	public UICamera Camera
	{
		get
		{
			return this.camera;
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (this.camera != null || !Application.isPlaying)
		{
			return;
		}
		GameObject gameObject = new GameObject("UICamera");
		this.camera = gameObject.AddComponent<UICamera>();
		this.camera.swfName = this.SWFName;
		this.camera.scaleMode = this.scaleMode;
		// The UI camera ignores the time scale, so slowed or paused game time does not affect the
		// UI.
		this.camera.ignoreTimeScale = true;
	}
}
