// Stand-in for the iTween library: MoveTo/RotateTo add an iTween component that moves the object's position or rotation
// linearly over "time" after "delay", once, and sends the onstart/onupdate/oncomplete callbacks by SendMessage. The ease
// and loop types are there as the types of the callers' inspector fields.
using System.Collections;
using UnityEngine;

/// <summary>
/// The easetype, looptype and speed keys are never read here, unlike iTween, which eases by
/// easeOutExpo when no easetype is given.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType { }
	public enum LoopType { }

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

	/// <summary>
	/// A value that is not of type T gives the default, so an int "time" of 2 runs one second here,
	/// while iTween turns int arguments into floats.
	/// </summary>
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
		float p = time > 0 ? Mathf.Clamp01(elapsed / time) : 1;
		Current = rotate ? new Vector3(Angle(from.x, to.x, p), Angle(from.y, to.y, p), Angle(from.z, to.z, p)) : from + (to - from) * p;
		if (!rotate && args["looktarget"] is GameObject look && look) transform.LookAt(look.transform.position);
		Call("onupdate");
		if (p < 1) return;
		Destroy(this);
		Call("oncomplete");
	}

	void Call(string callback)
	{
		if (!(args[callback] is string method) || method == "") return;
		GameObject target = args[callback + "target"] as GameObject;
		(target ? target : gameObject).SendMessage(method, args[callback + "params"], SendMessageOptions.DontRequireReceiver);
	}

	static float Angle(float a, float b, float e) { return a + (((b - a) % 360 + 540) % 360 - 180) * e; }
}
