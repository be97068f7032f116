/*
 * Keeps at most one Waiter per WaiterType and forwards show and hide requests by type; unknown
 * types are ignored. Dispose disposes every waiter and clears the instance, so the next access to
 * Instance builds a new, empty manager.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaitingManager
{
	private static WaitingManager instance;

	private Dictionary<WaiterType, Waiter> waiterByID = new Dictionary<WaiterType, Waiter>();

	public static WaitingManager Instance
	{
		get
		{
			if (WaitingManager.instance == null)
			{
				WaitingManager.instance = new WaitingManager();
			}
			return WaitingManager.instance;
		}
	}

	public WaitingManager()
	{
	}

	public void AddWaiter(Waiter waiter, WaiterType type)
	{
		if (this.waiterByID.ContainsKey(type))
		{
			// A duplicate registration is logged and the existing waiter is kept.
			UnityEngine.Debug.LogError("There's already a waiter of type " + type);
		}
		else
		{
			this.waiterByID.Add(type, waiter);
		}
	}

	public void RemoveWaiter(WaiterType type)
	{
		Waiter waiter;
		if (this.waiterByID.TryGetValue(type, out waiter) && waiter != null)
		{
			waiter.Dispose();
			this.waiterByID.Remove(type);
		}
	}

	public void ShowWaiter(string id, WaiterType waiterType)
	{
		if (this.waiterByID.ContainsKey(waiterType))
		{
			this.waiterByID[waiterType].Show(id);
		}
	}

	public void HideWaiter(string id, WaiterType waiterType)
	{
		if (this.waiterByID.ContainsKey(waiterType))
		{
			this.waiterByID[waiterType].Hide(id);
		}
	}

	public void Dispose()
	{
		foreach (KeyValuePair<WaiterType, Waiter> current in this.waiterByID)
		{
			current.Value.Dispose();
		}
		// Clearing the static field lets Instance create a fresh manager on next use.
		WaitingManager.instance = null;
		this.waiterByID = null;
	}
}
