// Host entry point (not Unity API): queues a finger gesture or a key press that Input plays over the following frames.
namespace UnityEngine.StandIn
{
	public static class InputFeed
	{
		static readonly Vector3 Center = new Vector3(320, 568, 0);

		// Began, Moved twice, Ended, below the top quarter: 2 x 200 px up/down, 2 x 120 px left/right, so that with a
		// control sensitivity near 1 the second move, not the first, passes the game's swipe and dash thresholds.
		public static void Swipe(string dir)
		{
			Vector3 d = dir == "up" ? Vector3.up : dir == "down" ? Vector3.down : dir == "left" ? Vector3.left : Vector3.right;
			d *= d.y != 0 ? 200 : 120;
			int i = Start();
			Set(i, TouchPhase.Began, Center - d);
			Set(i + 1, TouchPhase.Moved, Center);
			Set(i + 2, TouchPhase.Moved, Center + d);
			Set(i + 3, TouchPhase.Ended, Center + d);
		}

		public static void Tap(float x = 320, float y = 568)
		{
			TapAt(Start(), new Vector3(x, y, 0));
		}

		// Two taps with an empty frame between them, well inside the game's 0.2 s double-tap delay.
		public static void DoubleTap()
		{
			int i = Start();
			TapAt(i, Center);
			TapAt(i + 3, Center);
		}

		static void TapAt(int i, Vector3 at)
		{
			Set(i, TouchPhase.Began, at);
			Set(i + 1, TouchPhase.Ended, at);
		}

		public static void Key(KeyCode key)
		{
			Input.At(0).keys.Add(key);
		}

		// First frame after the gestures already queued.
		static int Start() => Input.queue.FindLastIndex(f => f.phase != null) + 1;

		static void Set(int i, TouchPhase phase, Vector2 pos)
		{
			Input.Frame f = Input.At(i);
			f.phase = phase;
			f.pos = pos;
		}
	}
}
