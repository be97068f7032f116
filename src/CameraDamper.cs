using UnityEngine;

[System.Serializable]
[Expandable]
public abstract class CameraDamper : ComponentMonoBehaviour
{
	/**
	 * Return the result position after applying the damper.
	 */
	public abstract Vector3 Process(Vector3 from, Vector3 to);
	
	/**
	 * Return the result rotation after applying the damper.
	 */
	public abstract Quaternion Process(Quaternion from, Quaternion to);
}
