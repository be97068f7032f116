/*
 * Gathers the settings for creating a movie into a struct whose fields sit in declared order with
 * 4-byte packing, so it can be passed to native code as one block. The colour-only constructor
 * sets position, size, depth, data pointer, scale mode and background colour, leaving
 * render-to-texture off. The RenderTexture constructor runs it first, then fills in the texture's
 * size and native id.
 */
namespace Scaleform
{
	using System;
	using System.Runtime.InteropServices;
	using UnityEngine;

	/// <summary>
	/// Pack=4 and the field order fix the memory layout, so adding, removing or reordering fields
	/// changes what native code reads.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack=4)]
	public struct SFMovieCreationParams
	{
		public string MovieName;
		public int OX;
		public int OY;
		public int Width;
		public int Height;
		public IntPtr pData;
		public int Length;
		public ScaleModeType TheScaleModeType;
		public bool IsInitFirstFrame;
		public bool IsAutoManageViewport;
		public bool IsUseBackgroundColor;
		public bool IsRenderToTexture;
		public uint TexWidth;
		public uint TexHeight;
		public byte Red;
		public byte Green;
		public byte Blue;
		public byte Alpha;
		public uint TextureId;
		public int Depth;
		public bool IsMemoryFile;
		public bool Pad0;
		public bool Pad1;
		public bool Pad2;
		public uint Sentinal;

		public SFMovieCreationParams(string name, int depth, int ox, int oy, int width, int height, IntPtr pdata, int length, bool initFirstFrame, RenderTexture texture, Color32 bgColor, bool useBackgroundColor = false, ScaleModeType scaleModeType = ScaleModeType.SM_ShowAll, bool bAutoManageVP = true) : this(name, depth, ox, oy, width, height, pdata, length, initFirstFrame, bgColor, useBackgroundColor, scaleModeType, bAutoManageVP)
		{
			// This overrides the false set by the chained constructor; a null texture leaves size
			// and id at zero.
			this.IsRenderToTexture = texture != null;
			this.TexWidth = (uint) (texture != null ? texture.width : 0);
			this.TexHeight = (uint) (texture != null ? texture.height : 0);
			if (texture)
			{
				IntPtr nativeTexturePtr = texture.GetNativeTexturePtr();
				// unchecked keeps only the low 32 bits of the native pointer, so 0x100000005
				// becomes 5.
				this.TextureId = unchecked((uint) nativeTexturePtr.ToInt64());
				// A zero id only logs a message; the struct is still built with IsRenderToTexture
				// true.
				if (this.TextureId == 0)
				{
					Debug.Log("TextureID of the RenderTexture is 0, render-to-texture will not work. Please check the settings for the rendertexture");
				}
			}
			else
			{
				this.TextureId = 0;
			}
			this.Pad0 = this.Pad1 = this.Pad2 = false;
		}

		public SFMovieCreationParams(string name, int depth, int ox, int oy, int width, int height, IntPtr pdata, int length, bool initFirstFrame, Color32 bgColor, bool useBackgroundColor = false, ScaleModeType scaleModeType = ScaleModeType.SM_ShowAll, bool bautoManageVP = true)
		{
			this.MovieName = name;
			this.OX = ox;
			this.OY = oy;
			this.Width = width;
			this.Height = height;
			this.Depth = depth;
			this.IsInitFirstFrame = initFirstFrame;
			this.IsAutoManageViewport = bautoManageVP;
			this.pData = pdata;
			this.Length = length;
			this.TheScaleModeType = scaleModeType;
			this.IsUseBackgroundColor = useBackgroundColor;
			this.IsRenderToTexture = false;
			this.TextureId = 0;
			this.TexWidth = 0;
			this.TexHeight = 0;
			this.Red = bgColor.r;
			this.Green = bgColor.g;
			this.Blue = bgColor.b;
			this.Alpha = bgColor.a;
			// A non-zero pdata marks the movie as loaded from memory rather than by name.
			this.IsMemoryFile = pdata != IntPtr.Zero;
			this.Pad0 = this.Pad1 = this.Pad2 = false;
			this.Sentinal = 127;
		}
	}
}
