// Stand-in for the phone's native side: the Java classes reached through AndroidJavaClass/AndroidJavaObject, and UnitySendMessage.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.StandIn
{
	public static class Native
	{
		static readonly Dictionary<string, Type> handlers = new Dictionary<string, Type>();
		static readonly ConcurrentQueue<(string obj, string method, string text)> posted = new ConcurrentQueue<(string, string, string)>();

		// Calls on the Java class go to the public methods of that name on the handler type.
		public static void Register(string javaClassName, Type handler) { lock (handlers) handlers[javaClassName] = handler; }

		// From any thread; delivered on the main loop as GameObject.Find(objectName).SendMessage(method, text).
		public static void UnitySendMessage(string objectName, string method, string text) => posted.Enqueue((objectName, method, text));

		internal static void Pump()
		{
			for (int n = posted.Count; n > 0 && posted.TryDequeue(out var m); n--)
			{
				var go = GameObject.Find(m.obj);
				if (go) Messages.Send(go, m.method, m.text);
				else Debug.LogWarning("UnitySendMessage: no object " + m.obj);
			}
		}

		// Handlers stay registered (they are the installed plug-ins); pending messages are dropped.
		internal static void ResetState() => posted.Clear();

		// A static method is called as is; an instance method on the C# object a Java object wraps.
		internal static object Invoke(AndroidJavaObject on, object target, string method, object[] args, Type ret)
		{
			Type h;
			lock (handlers) handlers.TryGetValue(on.className, out h);
			args ??= new object[0];
			var ms = h == null ? new MethodInfo[0] : h.GetMethods().Where(x => x.Name == method).ToArray();
			var mi = ms.FirstOrDefault(x => x.GetParameters().Length == args.Length)
				?? ms.FirstOrDefault(x => x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsArray);
			if (mi == null)
			{
				Output.Print(("android> " + on.className + "." + method + " " + string.Join(" ", args.Select(a => a ?? "null"))).TrimEnd());
				return ret == typeof(AndroidJavaObject) ? new AndroidJavaObject(on.className, null) : null;
			}
			var p = mi.GetParameters();
			if (p.Length != args.Length || p.Length == 1 && p[0].ParameterType.IsArray && !p[0].ParameterType.IsInstanceOfType(args[0]))
			{
				var arr = Array.CreateInstance(p[0].ParameterType.GetElementType(), args.Length);
				Array.Copy(args, arr, args.Length);
				args = new object[] { arr };
			}
			object r;
			try { r = mi.Invoke(mi.IsStatic ? null : target, args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Throw(e.InnerException); throw; }
			return ret == typeof(AndroidJavaObject) && r != null && !(r is AndroidJavaObject) ? new AndroidJavaObject(on.className, r) : r;
		}
	}
}
