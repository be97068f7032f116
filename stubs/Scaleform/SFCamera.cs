// Stand-in for the Scaleform GFx plug-in's camera and manager: the camera, each Update, delivers the root movie's queued
// answers (see Movie.cs); the key, the texture count, the font library and replaced textures are taken and dropped.
using System;
using System.Collections;
using Scaleform;
using UnityEngine;

public class SFCamera : MonoBehaviour
{
	public static SFManager SFMgr = new SFManager();
	public bool ignoreTimeScale;

	public IEnumerator Initialize()
	{
		SFMgr = new SFManager();
		yield break;
	}

	public void SF_SetKey(string key) { }
	public void SF_SetTextureCount(int count) { }
	public void Update() { Movie.Deliver(); }

	// The creation parameters are the game's own struct (src/Scaleform), so they are made by name; dynamic lets the
	// caller take them as that type.
	public static dynamic CreateMovieCreationParams(string name, int depth)
	{
		return Activator.CreateInstance(Type.GetType("Scaleform.SFMovieCreationParams, Game"), name, depth, 0, 0, Screen.width, Screen.height, IntPtr.Zero, 0, false, default(Color32), false, ScaleModeType.SM_ShowAll, true);
	}
}

public class SFManager
{
	public static void SetDefaultFontLib(string fontLib) { }
	public void ReplaceTexture(long movieId, string textureName, Texture texture) { }
}
