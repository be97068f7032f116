// Stand-in for the Scaleform GFx plug-in's Movie and Value, playing the root movie game_code.swf: every call C# makes into
// Flash prints "flash> [ScreenClass] function args"; the root answers setResolution, loadView and showView/showPrompt on the
// next frame by calling the movie's own handlers (OnManagerReady, ResolutionSet, ViewLoadedName, OnFunctionReceive OnInit).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.StandIn;

namespace Scaleform
{
	public enum ScaleModeType { SM_ShowAll = 1 }

	public class Movie
	{
		static readonly Queue<KeyValuePair<int, Action>> answers = new Queue<KeyValuePair<int, Action>>();
		static long lastId;
		readonly long id = ++lastId;
		internal readonly Value root;
		int lastView;
		public SFManager SFMgr;
		public readonly Dictionary<int, string> Views = new Dictionary<int, string>();

		public Movie(SFManager sfMgr, object creationParams)
		{
			SFMgr = sfMgr;
			root = new Value(this, null);
			answers.Clear();
			Answer("OnManagerReady", root);
		}

		public void Destroy() { answers.Clear(); Views.Clear(); }
		public long GetID() { return id; }
		public void SetFocus(bool focus) { }

		void Answer(string method, params object[] args)
		{
			answers.Enqueue(new KeyValuePair<int, Action>(Engine.FrameCount, () =>
			{
				try { GetType().GetMethods().First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(this, args); }
				catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			}));
		}

		internal static void Deliver()
		{
			while (answers.Count > 0 && answers.Peek().Key < Engine.FrameCount) answers.Dequeue().Value();
		}

		internal void Play(string fn, object[] a)
		{
			switch (fn)
			{
				case "setResolution": Answer("ResolutionSet", root); break;
				case "loadView": Answer("ViewLoadedName", a[4]); break;
				case "showView":
				case "showPrompt":
					Views[++lastView] = (string)a[0];
					Answer("OnFunctionReceive", a[0], "OnInit", new Value(this, (string)a[0]), lastView);
					break;
				case "closeView":
				case "closePrompt": Views.Remove((int)a[0]); break;
			}
		}
	}

	public class Value
	{
		readonly Movie movie;
		readonly string view, asClass;
		readonly object data;

		internal Value(Movie movie, string view, object data = null, string asClass = null)
		{
			this.movie = movie;
			this.view = view;
			this.data = data;
			this.asClass = asClass;
		}

		public static Value ConvertToASObject(object obj, Movie movie, string asClass) { return new Value(movie, null, obj, asClass); }

		/// <summary>
		/// Invoke here only prints the call through InvokeOneWay and always returns null, while the
		/// Scaleform plug-in's Invoke returns the ActionScript function's result as a Value.
		/// </summary>
		public Value Invoke(string name, params object[] args)
		{
			InvokeOneWay(name, args);
			return null;
		}

		public void InvokeOneWay(string name, params object[] args)
		{
			int n = args.Length;
			while (n > 0 && args[n - 1] == null) n--;
			Output.Print("flash> " + (view == null ? "" : view + " ") + name + string.Concat(args.Take(n).Select(a => " " + Text(a))));
			if (movie != null && this == movie.root) movie.Play(name, args);
		}

		static string Text(object a)
		{
			switch (a)
			{
				case null: return "null";
				case string s: return s;
				case bool b: return b ? "true" : "false";
				case Value v: return v.ToString();
				case IEnumerable e: return "[" + string.Join(", ", e.Cast<object>().Select(Text)) + "]";
				default: return Convert.ToString(a, CultureInfo.InvariantCulture);
			}
		}

		public override string ToString()
		{
			if (data == null) return view ?? "root";
			return asClass.Substring(asClass.LastIndexOf('.') + 1) + "{" + string.Join(", ", data.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => f.Name + ":" + Text(f.GetValue(data)))) + "}";
		}
	}
}
