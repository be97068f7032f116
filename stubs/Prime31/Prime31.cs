// Stand-in for Prime31's plug-in support: the GUI base class of its demo menus and the toJson dictionary extension.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Prime31
{
	public class MonoBehaviourGUI : MonoBehaviour
	{
		protected void beginColumn() { GUILayout.BeginVertical(); }
		protected void endColumn() { GUILayout.EndVertical(); }
	}

	public static class MiniJsonExtensions
	{
		public static string toJson(this Dictionary<string, string> obj) { return JsonSerializer.Serialize(obj); }
	}
}
