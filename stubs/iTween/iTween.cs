// Stand-in for the iTween library: MoveTo/RotateTo add an iTween component that eases the object's position or rotation
// over "time" after "delay", loops, and sends the onstart/onupdate/oncomplete callbacks by SendMessage.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo, easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, bounce, easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack, elastic, easeInElastic, easeOutElastic, easeInOutElastic, punch }
	public enum LoopType { none, loop, pingPong }

	Hashtable args;
	bool rotate, local, started;
	Vector3 from, to;
	float elapsed, time, delay;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, false); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, true); }

	static void Launch(GameObject target, Hashtable args, bool rotate)
	{
		var t = target.AddComponent<iTween>();
		t.args = args;
		t.rotate = rotate;
		t.local = Get(args, "islocal", false);
		t.time = Get(args, "time", 1f);
		t.delay = Get(args, "delay", 0f);
	}

	static T Get<T>(Hashtable h, string key, T def) { return h[key] is T v ? v : def; }

	Vector3 Current
	{
		get { return rotate ? (local ? transform.localEulerAngles : transform.eulerAngles) : (local ? transform.localPosition : transform.position); }
		set
		{
			if (rotate) { if (local) transform.localEulerAngles = value; else transform.eulerAngles = value; }
			else if (local) transform.localPosition = value;
			else transform.position = value;
		}
	}

	void Update()
	{
		float dt = Get(args, "ignoretimescale", false) ? Time.unscaledDeltaTime : Time.deltaTime;
		if (delay > 0) { delay -= dt; return; }
		if (!started)
		{
			started = true;
			from = Current;
			to = (Vector3)args[rotate ? "rotation" : "position"];
			Call("onstart");
		}
		elapsed += dt;
		float p = time > 0 ? Mathf.Clamp01(elapsed / time) : 1, e = p < 1 ? Ease(Get(args, "easetype", EaseType.easeOutExpo), p) : 1;
		Current = rotate ? new Vector3(Angle(from.x, to.x, e), Angle(from.y, to.y, e), Angle(from.z, to.z, e)) : from + (to - from) * e;
		if (!rotate && args["looktarget"] is GameObject look && look) transform.LookAt(look.transform.position);
		Call("onupdate");
		if (p < 1) return;
		LoopType loop = Get(args, "looptype", LoopType.none);
		elapsed = 0;
		if (loop == LoopType.pingPong) { var s = from; from = to; to = s; }
		if (loop == LoopType.none) Destroy(this);
		Call("oncomplete");
	}

	void Call(string callback)
	{
		if (!(args[callback] is string method) || method == "") return;
		GameObject target = args[callback + "target"] as GameObject;
		(target ? target : gameObject).SendMessage(method, args[callback + "params"], SendMessageOptions.DontRequireReceiver);
	}

	static float Angle(float a, float b, float e) { return a + (((b - a) % 360 + 540) % 360 - 180) * e; }

	static float Ease(EaseType type, float t)
	{
		string n = type.ToString();
		if (n.StartsWith("easeInOut")) return t < .5f ? In(n.Substring(9), 2 * t) / 2 : 1 - In(n.Substring(9), 2 - 2 * t) / 2;
		if (n.StartsWith("easeIn")) return In(n.Substring(6), t);
		if (n.StartsWith("easeOut")) return 1 - In(n.Substring(7), 1 - t);
		return n == "linear" ? t : 1 - In(n == "spring" ? "Back" : n == "bounce" ? "Bounce" : "Elastic", 1 - t);
	}

	static float In(string f, float t)
	{
		int k = Array.IndexOf(new[] { "Quad", "Cubic", "Quart", "Quint" }, f);
		if (k >= 0) return Mathf.Pow(t, k + 2);
		switch (f)
		{
			case "Sine": return 1 - Mathf.Cos(t * Mathf.PI / 2);
			case "Expo": return t <= 0 ? 0 : Mathf.Pow(2, 10 * (t - 1));
			case "Circ": return 1 - Mathf.Sqrt(1 - t * t);
			case "Back": return t * t * (2.70158f * t - 1.70158f);
			case "Bounce": return 1 - BounceOut(1 - t);
			default: return t <= 0 || t >= 1 ? t : -Mathf.Pow(2, 10 * (t - 1)) * Mathf.Sin((t - 1.075f) * 2 * Mathf.PI / .3f);
		}
	}

	static float BounceOut(float t)
	{
		if (t < 1 / 2.75f) return 7.5625f * t * t;
		if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + .75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + .9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + .984375f;
	}
}
