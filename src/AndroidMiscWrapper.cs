using System;
using UnityEngine;

public class AndroidMiscWrapper
{	
	static AndroidJavaClass androidClass = new AndroidJavaClass("com.torrotor.Utils.Miscs");
	/// <summary>
	/// Get the Screen's DPI on Android
	/// </summary>
	/// <returns>A Vector2 with the X and Y DPI of the Screen</returns>
	public static Vector2 GetScreenDPI()
	{
		string[] sDpi = androidClass.CallStatic<string>("GetScreenDPI").Split('/');
		return new Vector2(float.Parse(sDpi[0]), float.Parse(sDpi[1]));
	}
}
