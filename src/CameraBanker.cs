/*
 * Banks the camera: CameraFixedBanker rolls the incoming orientation by a fixed angle about its
 * own forward axis and passes the transform on, leaving position and field of view unchanged.
 */
using P31;
using UnityEngine;

public abstract class CameraBanker : CameraModifier
{
    public override abstract CameraTransform Process(CameraTransform transform);
}

[Descriptor(Name = "Fixed Banker", Description = "Bank the camera by a value.")]
[AddComponentMenu("")]
public class CameraFixedBanker : CameraBanker
{
    [Inspect]
    public float Angle
    {
        get { return this.angle; }
        set { this.angle = value; }
    }

    [SerializeField]
    private float angle;

    public override CameraTransform Process(CameraTransform transform)
    {
        transform.Orientation *= Quaternion.Euler(0.0f, 0.0f, this.angle);
        return transform;
    }
}
