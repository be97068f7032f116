/*
 * Draws a texture in a fixed rectangle, tinted by Color, using the chosen scale mode, alpha
 * blending and image aspect. Play always returns false, and Draw skips drawing when no texture is
 * set.
 */
using UnityEngine;

namespace EvveRen.Logic
{
	[AddComponentMenu("")]
	[AdvancedInspector]
	[Descriptor(Name = "GUI Texture")]
	public class GUITextureAction : LogicAction
	{
		[SerializeField]
		private TextureID		texture;

		[Inspect]
		public TextureID		Texture
		{
			get { return (texture); }
			set { texture = value; }
		}

		[SerializeField]
		private Rect			position = new Rect(0, 0, 0, 0);
		
		[Inspect]
		public Rect				Position
		{
			get { return (position); }
			set { position = value; }
		}

		[SerializeField]
		private Color			color = Color.white;

		[Inspect]
		public Color			Color
		{
			get { return (color); }
			set { color = value; }
		}

		[SerializeField]
		private ScaleMode		scaleMode = ScaleMode.ScaleAndCrop;

		[Inspect]
		public ScaleMode		ScaleMode
		{
			get { return (scaleMode); }
			set { scaleMode = value; }
		}

		[SerializeField]
		private bool			alphaBlend = true;

		[Inspect]
		public bool				AlphaBlend
		{
			get { return (alphaBlend); }
			set { alphaBlend = value; }
		}

		/// <summary>
		/// The default of 1 makes GUI.DrawTexture treat the image as square when scaling; a value
		/// of 0 would make it use the texture's own ratio.
		/// </summary>
		[SerializeField]
		private float			imageAspect = 1;

		[Inspect]
		public float			ImageAspect
		{
			get { return (imageAspect); }
			set { imageAspect = value; }
		}

		public override bool	Play()
		{
			return (false);
		}

		public override void	Draw()
		{
			base.Draw();

			if (texture == null)
				return;

			// The tint is saved and restored so that Color affects only this texture.
			Color	c = GUI.color;
			GUI.color = Color;

			// The TextureID is turned into a Texture2D by its cast operator before drawing.
			GUI.DrawTexture(position, (Texture2D)texture, scaleMode, alphaBlend, imageAspect);

			GUI.color = c;
		}
	}
}
