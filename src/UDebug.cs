using UnityEngine;
using System;

/// <summary>
/// UDebug Manager. 
/// </summary>
[AdvancedInspector]
public class UDebug : Manager<UDebug>
{
	/// <summary>
	/// Gets or sets a value indicating whether debug messages are show or not.
	/// </summary>
	/// <value><c>true</c> if debug messages are show; otherwise, <c>false</c>.</value>
	[Inspect]
	public bool showLog = true;

	/// <summary>
	/// Log the specified message.
	/// </summary>
	/// <param name="message">Message.</param>
	public static void Log(object message)
	{
	}

	/// <summary>
	/// Log the specified message and context.
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="context">Context.</param>
	public static void Log(object message, UnityEngine.Object context)
	{
	}

	/// <summary>
	/// Logs the warning.
	/// </summary>
	/// <param name="message">Message.</param>
	public static void LogWarning(object message)
	{
	}

	/// <summary>
	/// Logs the warning.
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="context">Context.</param>
	public static void LogWarning(object message, UnityEngine.Object context)
	{
	}
	
	/// <summary>
	/// Logs the error.
	/// </summary>
	/// <param name="message">Message.</param>
	public static void LogError(object message)
	{
	}

	/// <summary>
	/// Logs the error.
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="context">Context.</param>
	public static void LogError(object message, UnityEngine.Object context)
	{
	}
	
	/// <summary>
	/// Logs the exception.
	/// </summary>
	/// <param name="exception">Exception.</param>
	public static void LogException(System.Exception exception)
	{
	}
	
	/// <summary>
	/// Break this instance.
	/// </summary>
	public static void Break()
	{
	}
}
