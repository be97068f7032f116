/*
 * Sends the message text to UDebug at the chosen severity, or wraps it in a new Exception for the
 * exception type, or calls Break. It always returns true.
 */
using UnityEngine;

using System;

namespace EvveRen.Logic
{
	[AdvancedInspector]
	[Descriptor(Name = "Debug Message")]
	[AddComponentMenu("")]
	public class DebugMessageAction : LogicAction
	{
		[Inspect]
		public TextID	message;
		[Inspect]
		public DebugType	type;

		public override bool Play()
		{
			// Any other DebugType value logs nothing, and Break ignores the message.
			if (type == DebugType.Log)
				UDebug.Log(message.ToString());
			else if (type == DebugType.Warning)
				UDebug.LogWarning(message.ToString());
			else if (type == DebugType.Error)
				UDebug.LogError(message.ToString());
			else if (type == DebugType.Exception)
				UDebug.LogException(new Exception(message.ToString()));
			else if (type == DebugType.Break)
				UDebug.Break();
			return (true);
		}
	}
}
