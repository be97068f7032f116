using UnityEngine;

[Expandable]
public abstract class CameraModifier : ComponentMonoBehaviour
{
	/// <summary>
	/// Allows to take an old transformation and modify to create a new one.
	/// </summary>
	/// <param name="transform">The previous transformation.</param>
	/// <returns>The new transformation.</returns>
	public abstract CameraTransform Process(CameraTransform transform);

	public virtual void Init()
	{

	}
}
