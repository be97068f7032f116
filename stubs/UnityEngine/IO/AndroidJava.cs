// Stand-in for Unity's Java bridge: calls go by Java class name to the C# handler registered with StandIn.Native.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal readonly string className;
		internal readonly object target;

		internal AndroidJavaObject(string className, object target) { this.className = className; this.target = target; }

		public void Call(string methodName, params object[] args) => Native.Invoke(this, target, methodName, args, null);
		public void CallStatic(string methodName, params object[] args) => Native.Invoke(this, null, methodName, args, null);
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			var r = Native.Invoke(this, null, methodName, args, typeof(ReturnType));
			return r is ReturnType t ? t : r == null ? default : (ReturnType)Convert.ChangeType(r, typeof(ReturnType));
		}
		/// <summary>
		/// Does nothing; Unity's Dispose releases the Java-side reference.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, null) { }
	}
}
