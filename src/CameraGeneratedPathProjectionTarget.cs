/*
 * Camera target that follows another target's projection onto the current generated path, shifted
 * by pathOffset along the path. It then adds projectionOffset in a frame whose forward is the path
 * tangent and whose up is the path direction. A missing manager, target or path yields the origin,
 * or identity for orientation.
 */
using UnityEngine;

[AddComponentMenu("")]
[Descriptor(Name="Generated Path Projection Target")]
public class CameraGeneratedPathProjectionTarget : CameraTarget
{
    #region FIELDS

    [SerializeField]
    private CameraTarget projectionTarget;

    [SerializeField]
    protected float pathOffset;

    [SerializeField]
    protected Vector3 projectionOffset = Vector3.zero;

    #endregion

    #region PROPERTIES

    [Inspect]
    [CreateDerived]
    public CameraTarget ProjectionTarget
    {
        get { return this.projectionTarget; }
        set { this.projectionTarget = value; }
    }

    [Inspect]
    public Vector3 ProjectionOffset
    {
        get { return projectionOffset; }
        set { projectionOffset = value; }
    }

    [Inspect]
    public float PathOffset
    {
        get { return pathOffset; }
        set { pathOffset = value; }
    }

    #endregion

    #region METHODS

    public override Vector3 GetPosition()
    {
        if (Manager<LevelGeneratorManager>.Instance == null || projectionTarget == null)
        {
            return Vector3.zero;
        }

        Path path = Manager<LevelGeneratorManager>.Instance.GetCurrentPath();

        if (path == null)
        {
            return Vector3.zero;
        }

        Vector3 position = projectionTarget.GetPosition();
        float f;
        // The pathOffset overload shifts the projected point along the path, and f is then used to
        // sample the tangent and direction.
        Vector3 projection = path.Project(position, pathOffset, out f);

        Vector3 tangeant = path.GetTangeant(f);
        Vector3 direction = path.GetDirection(f);

        // Within 0.01 of the path's end, the target is instead projected onto the tangent line
        // through the projected point. That point can lie past the end of the path.
        if (f >= path.TotalLength - 0.01f)
        {
            return Math3D.PointLineProjection(projection, projection + tangeant, position) + Quaternion.LookRotation(tangeant, direction) * projectionOffset;
        }

        return projection + Quaternion.LookRotation(tangeant, direction) * projectionOffset;
    }

    public override Quaternion GetOrientation()
    {

        if (Manager<LevelGeneratorManager>.Instance == null || projectionTarget == null)
        {
            return Quaternion.identity;
        }

        Path path = Manager<LevelGeneratorManager>.Instance.GetCurrentPath();

        if (path == null)
        {
            return Quaternion.identity;
        }

        Vector3 position = projectionTarget.GetPosition();
        float f;
        // Orientation uses the plain projection without pathOffset: it faces from the path point
        // toward the target plus projectionOffset, with the path direction as up.
        Vector3 projection = path.Project(position, out f);

        Vector3 orientationDirection = Vector3.Normalize((position - projection) + projectionOffset);
        Vector3 pathDirection = path.GetDirection(f);

        return Quaternion.LookRotation(orientationDirection, pathDirection);
    }

    #endregion
}
