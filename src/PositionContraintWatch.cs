/*
 * Each frame moves this object onto the hand_R transform, searching for it by name until the
 * player's visual exists.
 */
using UnityEngine;

public class PositionContraintWatch : MonoBehaviour {

	public Transform Target;

	void Update () {
		if(!Target)
		{
			if (Player.Instance && Player.Instance.Visual)
			{
				GameObject obj = GameObject.Find("hand_R");

				if(obj)
				{
					Target = obj.transform;
				}

			}
		}
		else
		{
			transform.position = Target.position;
		}
	}
}
