	/*
	 * Static bridge to a native Android video player class: each method calls the Java static
	 * method of the same name, with its arguments turned into a string array.
	 */
	using UnityEngine;
	
	public class VideoWrapper
	{
		/// <summary>
		/// The static initializer creates this handle on first use of the class, and every call
		/// goes through it.
		/// </summary>
		static AndroidJavaClass androidClass = new AndroidJavaClass("com.torrotor.Utils.VideoPlayer.AndroidBridge");
		
		public static void DestroyVideoPlayer()
		{
			androidClass.CallStatic("DestroyVideoPlayer");
		}
		
		public static void PlayVideo(string videoName, string fileExtension, bool repeatMode, bool fullscreenMode,bool prepareOnly)
		{
			// Flags are sent as "1" or "0"; for example, repeat on, fullscreen off and prepareOnly
			// on give {name, ext, "1", "0", "1"}.
			androidClass.CallStatic("PlayVideo",new string[]{videoName, fileExtension, repeatMode?"1":"0", fullscreenMode?"1":"0",prepareOnly?"1":"0"});
		}
		
		public static void StopVideo()
		{
			androidClass.CallStatic("StopVideo");
		}
		
		public static void SetPlayerFrame(int originX, int originY, int width, int height)
		{
			// Integers are sent as their ToString text, so 0, 0, 640, 360 becomes {"0", "0",
			// "640", "360"}.
			androidClass.CallStatic("SetPlayerFrame",new string[]{originX.ToString(), originY.ToString(), width.ToString(), height.ToString()});
		}
		
		public static void PlayAfterPrepared()
		{
			androidClass.CallStatic("PlayAfterPrepared");
		}
		
		/// <summary>
		/// Each callback setter passes an object name and a method name for the native side to
		/// report back to.
		/// </summary>
		public static void SetPrepareFinishedCallback(string callbackObjectName, string callbackMethodName)
		{
			androidClass.CallStatic("SetPrepareFinishedCallback",new string[]{callbackObjectName,callbackMethodName});
		}
		public static void SetVideoFinishedCallback(string callbackObjectName, string callbackMethodName)
		{
			androidClass.CallStatic("SetVideoFinishedCallback",new string[]{callbackObjectName,callbackMethodName});
		}
		public static void SetErrorCallback(string callbackObjectName, string callbackMethodName)
		{
			androidClass.CallStatic("SetErrorCallback",new string[]{callbackObjectName,callbackMethodName});
		}
		public static void SetStreamUpdateCallback(string callbackObjectName, string callbackMethodName)
		{
			androidClass.CallStatic("SetStreamUpdateCallback",new string[]{callbackObjectName,callbackMethodName});
		}
		
		public static void SetVideoPath(string path)
		{
			androidClass.CallStatic("SetVideoPath",new string[]{path});
		}		
	}
