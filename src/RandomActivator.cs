/*
 * On Awake, picks random entries from two lists and switches them on or off, removing each picked
 * entry from its list.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomActivator: MonoBehaviour {

	public int nbToActivate;

	public List<GameObject> toActivate;

	public int nbToDeactivate = 0;

	public List<GameObject> toDeactivate;
	
	void Awake () 
    {
		ActivateObjects(toActivate, nbToActivate, true);

		ActivateObjects(toDeactivate, nbToDeactivate, false);
    }

	private void ActivateObjects(List<GameObject> objects, int nbActivated, bool activationFlag)
	{
		// The count is clamped to the list size, so asking for more entries than exist affects
		// every entry.
		nbActivated = Mathf.Clamp(nbActivated, 0, objects.Count);

		for(int i=nbActivated-1; i>=0; i--)
		{
		    int index = UnityEngine.Random.Range(0, objects.Count);
			if(objects[index] == null)
			{
				continue;
			}

			objects[index].SetActive(activationFlag);
			// The entry is removed so it cannot be picked twice; this shortens the serialized list
			// itself.
			objects.RemoveAt(index);
		}
	}
}
