// Stands in for Unity's Input: one finger (also seen as mouse button 0) and keys, played frame by frame from what
// StandIn.InputFeed queued; the head of the queue is the current frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public enum KeyCode
	{
		Space = 32, A = 97, D = 100, R = 114, S = 115, W = 119,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, PageUp = 280
	}

	public struct Touch
	{
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		internal sealed class Frame
		{
			internal TouchPhase? phase;
			internal Vector2 pos;
			internal readonly List<KeyCode> keys = new List<KeyCode>();
		}

		internal static readonly List<Frame> queue = new List<Frame>();
		static Vector3 mouse;
		static Frame Current => queue.Count > 0 ? queue[0] : null;
		static TouchPhase? Phase => Current?.phase;

		internal static Frame At(int i)
		{
			while (queue.Count <= i) queue.Add(new Frame());
			return queue[i];
		}

		internal static void EndFrame()
		{
			mouse = mousePosition;
			if (queue.Count > 0) queue.RemoveAt(0);
		}

		internal static void ResetState()
		{
			queue.Clear();
			mouse = Vector3.zero;
		}

		public static Vector3 mousePosition => Phase != null ? (Vector3)Current.pos : mouse;
		public static Vector3 acceleration => new Vector3(0, 0, -1);
		public static int touchCount => Phase != null ? 1 : 0;
		public static Touch[] touches => Phase != null ? new[] { GetTouch(0) } : new Touch[0];
		public static Touch GetTouch(int index) => new Touch { position = Current.pos, phase = Current.phase.Value };
		public static bool GetMouseButtonDown(int button) => button == 0 && Phase == TouchPhase.Began;
		public static bool GetMouseButton(int button) => button == 0 && Phase != null && Phase != TouchPhase.Ended;
		public static bool GetMouseButtonUp(int button) => button == 0 && Phase == TouchPhase.Ended;
		public static bool GetKeyDown(KeyCode key) => Current != null && Current.keys.Contains(key);
		public static bool GetKey(KeyCode key) => GetKeyDown(key);

		// "Mouse X"/"Mouse Y": the pointer's move since the last frame, at Unity's default sensitivity 0.1.
		public static float GetAxis(string axisName)
		{
			Vector3 d = (mousePosition - mouse) * 0.1f;
			return axisName == "Mouse X" ? d.x : axisName == "Mouse Y" ? d.y : 0;
		}
	}
}
