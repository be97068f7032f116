// Stand-in for a finger on Unity's immediate-mode GUI: the host presses a button by its label or types into a text field.
namespace UnityEngine.StandIn
{
	public static class GuiFeed
	{
		// GUI.Button/GUILayout.Button with this text returns true once, in the next OnGUI pass.
		public static void Press(string label) => GUI.fed.Add(label);

		// The next text field drawn returns this text, as if typed into it.
		public static void Type(string text) => GUI.typed = text;
	}
}
