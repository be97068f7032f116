/*
 * Calls Update on every registered IUpdatable once a frame. Registering or unregistering from
 * inside an Update is safe: the frame runs over a copy, and skips what was unregistered meanwhile.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpdateManager : Manager<UpdateManager>
{
	List<IUpdatable> updatables = new List<IUpdatable>();

	public void Register(IUpdatable updatable)
	{
		if (!updatables.Contains(updatable))
			updatables.Add(updatable);
	}

	public void Unregister(IUpdatable updatable)
	{
		updatables.Remove(updatable);
	}

	void Update()
	{
		foreach (IUpdatable updatable in updatables.ToArray())
		{
			if (updatables.Contains(updatable))
				updatable.Update();
		}
	}
}
