// Stand-in for Unity's rendering types: renderers, materials, shaders, textures, lights, meshes, gizmos. They keep at most what is set on their properties.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] mats;
		public bool enabled { get; set; } = true;
		public Material[] materials { get => mats ??= new[] { new Material() }; set => mats = value; }
		public Material material { get => materials[0]; set => mats = new[] { value }; }
		/// <summary>
		/// Here sharedMaterial and material are one instance, where Unity's material getter gives
		/// the renderer its own copy of the shared material.
		/// </summary>
		public Material sharedMaterial { get => material; set => material = value; }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public float startWidth { get; set; }
	}

	public class Material : Object
	{
		internal Material() { }
		public Vector2 mainTextureOffset { get; set; }
		/// <summary>
		/// These setters drop their values, where Unity stores them on the material.
		/// </summary>
		public void SetColor(string propertyName, Color color) { }
		public void SetFloat(string propertyName, float value) { }
		public void SetTexture(int nameID, Texture texture) { }
	}

	public class Shader : Object
	{
		public static void SetGlobalFloat(string propertyName, float value) { }
		public static void SetGlobalMatrix(string propertyName, Matrix4x4 mat) { }
		public static void SetGlobalVector(string propertyName, Vector4 vec) { }
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
		public IntPtr GetNativeTexturePtr() => IntPtr.Zero;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
		public void Apply() { }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
	}

	public enum TextureFormat { RGB24 = 3 }

	public class RenderTexture : Texture { }

	public class RenderSettings : Object
	{
		public static Color fogColor { get; set; }
	}

	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1;
		public float range { get; set; } = 10;
	}

	public class Projector : Behaviour { }

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public void RecalculateNormals() { }
	}

	public class MeshFilter : Component
	{
		Mesh m;
		public Mesh mesh { get => m ??= new Mesh(); set => m = value; }
	}

	public class Gizmos
	{
		public static Color color { get; set; }
		public static Matrix4x4 matrix { get; set; }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawIcon(Vector3 center, string name) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
