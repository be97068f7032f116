/*
 * A global, static registry maps string ids to lists of listeners, and EventData carries an id
 * together with an arbitrary payload. Listeners are called in the order they were added, and a
 * callback already registered under the same id is not added twice. When the last listener for an
 * id is removed, the id itself is dropped, so HasEvent tells whether anyone is listening.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Event data.
/// </summary>
public class EventData
{
	private string id;
	private object data;
	
	public EventData(string id, object data)
	{
		this.id = id;
		this.data = data;
	}
	
	public string ID
	{
		get { return id; }
	}
	
	public object Data
	{
		get { return data; }
	}
}

/// <summary>
/// Event dispatcher.
/// </summary>
public class EventDispatcher
{
	private static Dictionary<string, List<Action<EventData>>> callbacks = new Dictionary<string, List<Action<EventData>>>();
	
	/// <summary>
	/// Adds the event listener.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="callback">Callback.</param>
	public static void AddEventListener(string id, Action<EventData> callback)
	{
		if (!callbacks.ContainsKey(id))
			callbacks.Add(id, new List<Action<EventData>>());
		
		// Contains compares delegates by value, so adding the same method on the same target again
		// has no effect.
		if (!callbacks[id].Contains(callback)) 
			callbacks[id].Add(callback);
	}
	
	/// <summary>
	/// Removes the event listener.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="callback">Callback.</param>
	public static void RemoveEventListener(string id, Action<EventData> callback)
	{
		if (!callbacks.ContainsKey(id)) 
			return;
		
		if (!callbacks[id].Contains(callback)) return;
		
		callbacks[id].Remove(callback);
		
		// Removing the empty list lets HasEvent report false once no listener remains.
		if (callbacks[id].Count == 0) 
			callbacks.Remove(id);
	}
	
	/// <summary>
	/// Removes the event.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public static void RemoveEvent(string id)
	{
		if (!callbacks.ContainsKey(id))
			return;
		
		// Drops every listener for the id at once.
		callbacks.Remove(id);
	}
	
	/// <summary>
	/// Determines whether this instance has event the specified id.
	/// </summary>
	/// <returns><c>true</c> if this instance has event the specified id; otherwise, <c>false</c>.</returns>
	/// <param name="id">Identifier.</param>
	public static bool HasEvent(string id)
	{
		return callbacks.ContainsKey(id);
	}
	
	/// <summary>
	/// Dispatchs the event.
	/// </summary>
	/// <param name="data">Data.</param>
	public static void DispatchEvent(EventData data)
	{
		if (!callbacks.ContainsKey(data.ID)) 
			return;
		
		// Count is read on each pass, so a listener added for this id during dispatch is also
		// called in the same pass.
		List<Action<EventData>> list = callbacks[data.ID];
		for(int i = 0; i < list.Count; i++)
		{
			// Null entries can be stored by AddEventListener, and they are skipped here.
			Action<EventData> callback = list[i];
			if (callback != null)
			{
				callback(data);
				int index = list.IndexOf(callback);
				i = index >= 0 ? index : i - 1;
			}
		}
	}
}
