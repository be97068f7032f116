using UnityEngine;

public class PositionContraint : MonoBehaviour
{
    public Transform Target;      // The position that that camera will be following.

	void Update()
	{
		if(Target)
		{
			transform.position = Target.position;
		}
		else
		if(Camera.main != null)
		{
			transform.position = Camera.main.transform.position;
		}
	}
}
