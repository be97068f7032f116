/*
 * Forwards video playback calls to the native wrapper and registers this class to receive the
 * player's callbacks. When a video finishes, it raises OnVideoOver and then stops playback.
 * Destroying the player registers the callbacks again for the next player.
 */
using UnityEngine;

public delegate void GenericEventHandler();
public class VideoManager : Manager<VideoManager>
{
	public event GenericEventHandler OnVideoOver; 
	
	void Awake()
	{
		InitCallbacks();		
		VideoWrapper.SetVideoPath("Videos/");
	}
	
	public void SetPlayerFrame(int originX, int originY, int width, int height)
	{
		VideoWrapper.SetPlayerFrame(originX, originY, width, height);
	}
	
	public void PlayVideo(string videoName, string fileExtension, bool repeatMode, bool fullscreenMode,bool prepareOnly)
	{
		VideoWrapper.PlayVideo(videoName, fileExtension, repeatMode, fullscreenMode, prepareOnly);
	}
	
	public void PlayAfterPrepared()
	{
		VideoWrapper.PlayAfterPrepared();
	}

    public void StopVideo()
    {
        VideoWrapper.StopVideo();
    }
	public void DestroyVideoPlayer()
	{
		VideoWrapper.DestroyVideoPlayer();
		InitCallbacks();
	}

	public void InitCallbacks()
	{
		// Callback targets are given by name: this class's name as the object, and the handler
		// methods below.
		VideoWrapper.SetPrepareFinishedCallback(this.GetType().Name, "OnPrepareFinished");
		VideoWrapper.SetVideoFinishedCallback(this.GetType().Name, "OnVideoFinished");
		VideoWrapper.SetErrorCallback(this.GetType().Name, "OnError");
		VideoWrapper.SetStreamUpdateCallback(this.GetType().Name, "OnStreamUpdate");
		
	}
	
	void OnPrepareFinished(string message)
	{
	}
	void OnVideoFinished(string message)
	{
		// Copying the event to a local keeps the null check and the call on the same handler list.
		GenericEventHandler handler = OnVideoOver;
		if (handler != null)
			handler();
		StopVideo();
	}
	void OnError(string message)
	{
	}
	
	
	void OnStreamUpdate(string percent)
	{
		Debug.Log("StreamUpdate: "+percent);
	}

}
