/*
 * Keeps the camera's forward direction and rolls it so its up follows the player's up.
 */
using UnityEngine;

[Descriptor(Name="Player Banker",Description="Bank the camera by the player banking.")]
[AddComponentMenu("")]
public class CameraPlayerBanker : CameraBanker
{
	#region METHODS



	public override CameraTransform Process(CameraTransform transform)
	{
		// A point one unit behind the camera; subtracting it from the position gives forward back.
		var targetPosition = transform.Position - transform.Orientation * Vector3.forward;
		transform.Orientation = Quaternion.LookRotation(transform.Position - targetPosition, Player.Instance.transform.up);
		return transform;
	}

	#endregion
}
