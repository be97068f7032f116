/*
 * On Awake, sets Active on a random number of the child PathSpawner components, picking each
 * spawner at most once.
 */
using UnityEngine;

using System;
using System.Collections.Generic;


public class RandomPathSpawnerActivator : MonoBehaviour
{
	public int minActivation = 1;
	public int maxActivation = 1;

	void Awake()
	{
		List<PathSpawner> ps = new List<PathSpawner>(transform.GetComponentsInChildren<PathSpawner>());

		// The integer Random.Range excludes its maximum, so min 1 and max 3 yields 1 or 2
		// activations.
		int nb = Mathf.Clamp(UnityEngine.Random.Range(minActivation, maxActivation), 0, ps.Count);

		for(int i=nb;i>0;i--)
		{
			int ind = UnityEngine.Random.Range(0, ps.Count);

			if(ps[ind] == null)
			{
				continue;
			}

			ps[ind].Active = true;

			// The spawner is removed so later picks skip it.
			ps.RemoveAt(ind);
		}
	}
}
