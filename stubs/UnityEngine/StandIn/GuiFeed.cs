// Stand-in for a finger on Unity's immediate-mode GUI: the host presses a button by its label.
namespace UnityEngine.StandIn
{
	public static class GuiFeed
	{
		// GUI.Button/GUILayout.Button with this text returns true once, in the next OnGUI pass.
		public static void Press(string label) => GUI.fed.Add(label);
	}
}
