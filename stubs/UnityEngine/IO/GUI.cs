// Stand-in for Unity's immediate-mode GUI: controls return what the host fed (GuiFeed), the labels drawn are printed when they change.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class GUI
	{
		internal static readonly List<string> fed = new List<string>();
		static readonly List<string> armed = new List<string>(), drawn = new List<string>();
		static string shown = "";
		internal static string typed;

		public static Color color { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static GUISkin skin { get; } = new GUISkin();

		internal static void BeginOnGUI() { armed.AddRange(fed); fed.Clear(); drawn.Clear(); }
		internal static void EndOnGUI()
		{
			armed.Clear();
			var s = string.Join(" | ", drawn);
			if (s != shown) { shown = s; Output.Print(("gui> " + s).TrimEnd()); }
		}
		internal static void ResetState() { typed = null; fed.Clear(); armed.Clear(); drawn.Clear(); shown = ""; color = Color.white; enabled = true; }

		internal static string Draw(string text) { text = (text ?? "").Replace('\n', ' '); if (!drawn.Contains(text)) drawn.Add(text); return text; }
		internal static string Type(string text) { string t = typed ?? text; typed = null; return t; }
		internal static bool Hit(string text) => armed.Remove(Draw(text)) && enabled;

		public static bool Button(Rect position, string text, GUIStyle style = null) => Hit(text);
		public static void Label(Rect position, string text, GUIStyle style = null) => Draw(text);
		public static string TextField(Rect position, string text, GUIStyle style = null) => Type(text);
		/// <summary>
		/// Always returns value unchanged, so a toggle here never flips; in Unity a click returns
		/// the opposite value.
		/// </summary>
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style = null) { Draw(text); return value; }
		/// <summary>
		/// Returns value as passed and ignores leftValue and rightValue; in Unity dragging the
		/// thumb returns a new value.
		/// </summary>
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) => value;
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb) => value;
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { }
	}

	public class GUILayout
	{
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) => scrollPosition;
		public static void EndScrollView() { }
		public static bool Button(string text, params GUILayoutOption[] options) => GUI.Hit(text);
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.Hit(text);
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.Draw(text);
		public static string TextField(string text, params GUILayoutOption[] options) => GUI.Type(text);
		public static void Space(float pixels) { }
		public static GUILayoutOption Width(float width) => new GUILayoutOption();
		public static GUILayoutOption Height(float height) => new GUILayoutOption();
	}

	public sealed class GUILayoutOption
	{
		internal GUILayoutOption() { }
	}

	public class GUISkin
	{
		public GUIStyle horizontalSliderThumb { get; } = new GUIStyle();
	}

	public class GUIStyle
	{
		public int fontSize { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public GUIStyleState hover { get; set; } = new GUIStyleState();
		public GUIStyleState active { get; set; } = new GUIStyleState();
		public GUIStyleState focused { get; set; } = new GUIStyleState();
		public GUIStyleState onNormal { get; set; } = new GUIStyleState();
		public GUIStyleState onHover { get; set; } = new GUIStyleState();
		public GUIStyleState onActive { get; set; } = new GUIStyleState();
		public GUIStyleState onFocused { get; set; } = new GUIStyleState();

		public GUIStyle() { }
		/// <summary>
		/// Copies only fontSize; Unity's copy constructor copies every setting of the style.
		/// </summary>
		public GUIStyle(GUIStyle other) { fontSize = other.fontSize; }
		/// <summary>
		/// Gives a blank style; Unity's conversion looks the name up in the current skin.
		/// </summary>
		public static implicit operator GUIStyle(string str) => new GUIStyle();
	}

	public class GUIStyleState
	{
		public Color textColor { get; set; }
	}

	public class GUIElement : Behaviour { }

	public class GUIText : GUIElement
	{
		public string text { get; set; }
	}

	public enum ScaleMode { ScaleAndCrop = 1 }

	public class TouchScreenKeyboard
	{
		public string text { get; set; }
		/// <summary>
		/// Never set, so always false; in Unity it turns true once the user finishes typing.
		/// </summary>
		public bool done { get; }
		public static TouchScreenKeyboard Open(string text) => new TouchScreenKeyboard { text = text };
	}
}
