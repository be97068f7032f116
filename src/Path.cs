/*
 * Builds a 3D path from a list of nodes and samples it into cached point, direction and
 * segment-length arrays that all distance-based queries read. Evaluate picks linear, Catmull-Rom
 * style cubic, uniform B-spline or cubic Bezier interpolation over normalized t. RefreshCache
 * samples Evaluate and EvaluateDirection, optionally drops near-straight or very short interior
 * points, and stores the results in path-local space. Node and Handle setters only call
 * RequestCacheRefresh, which raises a flag that Update consumes, so many edits in one frame lead
 * to a single rebuild. Handles reach their path through Node, a back-link that PropagateHierarchy
 * restores after loading.
 */
using AdvancedInspector;
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode(), AdvancedInspector]
public class Path : MonoBehaviour, IDataChanged
{
    #region Enums
    /// <summary>
    /// Both Bezier types use the same evaluation; they differ only in Handle.Position, where
    /// LinkedBezier keeps a node's two handles pointing in opposite directions.
    /// </summary>
    public enum PathType { Linear, CubicSpline, BSpline, LinkedBezier, FreeBezier };
    #endregion

    #region Variables
    /// <summary>
    /// Tolerance used by IsPointOnLine both for a zero-length normalized vector and for how far one
    /// minus a dot product may drift from zero.
    /// </summary>
    private const float THRESHOLD = 0.001f;
    /// <summary>
    /// During reduction, an interior point is dropped if either segment next to it is shorter than
    /// this, in path-local units.
    /// </summary>
    private const float MIN_LENGTH = 0.025f;
    /// <summary>
    /// Precision is clamped to 5..40 samples per node span in the Precision setter.
    /// </summary>
    private const int MIN_PRECISION = 5;
    private const int MAX_PRECISION = 40;

    /// <summary>
    /// Sum of cachedLength, stored by RefreshCache; read through TotalLength for wrapping and end
    /// tests.
    /// </summary>
    [SerializeField]
    private float totalLength = default(float);

    [SerializeField]
    private bool closed = default(bool);

    /// <summary>
    /// Not serialized, so it is false again after every load; Init sets it on the first query.
    /// </summary>
    private bool initialized = false;
    /// <summary>
    /// Set by RequestCacheRefresh and cleared in Update after the rebuild.
    /// </summary>
    private bool refreshCache = false;

    /// <summary>
    /// Sampled points in path-local space: world points with the transform position removed and the
    /// inverse rotation applied, with no scale involved.
    /// </summary>
    [SerializeField]
    private Vector3[] cachedPosition = new Vector3[0];

    /// <summary>
    /// Runs parallel to cachedPosition with one local-space direction per sample; reduction removes
    /// entries from both lists at the same index.
    /// </summary>
    [SerializeField]
    private Vector3[] cachedDirection = new Vector3[0];

    /// <summary>
    /// Entry i is the distance from cached point i to i + 1, so it holds one entry fewer than
    /// cachedPosition.
    /// </summary>
    [SerializeField]
    private float[] cachedLength = new float[0];

    /// <summary>
    /// Inspector-only list of paths for Merge to append; it is emptied after a merge.
    /// </summary>
    [System.NonSerialized, AllowSceneObject, Inspect]
    public Path[] mergeTarget = new Path[0];

    [SerializeField]
    private PathType type = PathType.CubicSpline;

    [SerializeField]
    private int precision = 12;

    [SerializeField]
    private bool reduction = true;

    [SerializeField]
    private float reductionThreshold = 0.5f;

    private bool drawGizmo = true;

    /// <summary>
    /// Node positions are relative to this transform; handle positions are offsets relative to
    /// their node.
    /// </summary>
    [SerializeField]
    private List<Node> nodes = new List<Node>();
    #endregion

    #region Delegates
    public event GenericEventHandler OnDataChanged;
    #endregion

    #region Custom Properties
    public Vector3[] CachedPosition
    { get { return cachedPosition; } }

    public Vector3[] CachedDirection
    { get { return cachedDirection; } }

    public float[] CachedLength
    { get { return cachedLength; } }

    public float TotalLength
    { get { return totalLength; } }

    /// <summary>
    /// Appends each target's nodes to the end of this path, converting them from the target's space
    /// into this one. The target end nearer to this path's last node is treated as touching it, so
    /// that node is skipped and only its handle is carried over. With several targets, each one is
    /// matched against the last node added by the previous target.
    /// </summary>
    [Inspect]
    public void Merge()
    {
        for (int i = 0; i < mergeTarget.Length; i++)
        {
            // Read inside the loop because each merged target adds nodes and moves the end of the
            // path.
            Vector3 position = Nodes[Nodes.Count - 1].GetGlobalPosition();
            Path target = mergeTarget[i];

            // Squared distances are enough for choosing the nearer end.
            float sqrStart = (position - target.Nodes[0].GetGlobalPosition()).sqrMagnitude;
            float sqrEnd = (position - target.Nodes[target.Nodes.Count - 1].GetGlobalPosition()).sqrMagnitude;

            // Merge the haandle in the same direction
            if (sqrStart < sqrEnd)
            {
                for (int index = 0; index < target.Nodes.Count; index++)
                {
                    Node node = target.Nodes[index];

                    // The target's first node coincides with our end, so only its outgoing HandleB
                    // becomes the outgoing handle of our last node.
                    if (index == 0)
                    {
                        Vector3 handlePosition = target.transform.TransformDirection(node.HandleB.Position);
                        Nodes[Nodes.Count - 1].HandleB.Position = transform.InverseTransformDirection(handlePosition);
                        continue;
                    }

                    // Points pass through TransformPoint; handles and directions are offsets, so
                    // they pass through TransformDirection, which ignores position and scale.
                    Vector3 tmpP = target.transform.TransformPoint(node.Position);
                    Vector3 tmpA = target.transform.TransformDirection(node.HandleA.Position);
                    Vector3 tmpB = target.transform.TransformDirection(node.HandleB.Position);
                    Vector3 tmpD = target.transform.TransformDirection(node.Direction);
                    
                    // The clone is linked to this path before its values are set, so each setter
                    // runs with Path set and requests a cache refresh.
                    Node clone = node.Copy();
                    clone.Path = this;

                    clone.Position = transform.InverseTransformPoint(tmpP);
                    clone.HandleA.Position = transform.InverseTransformDirection(tmpA);
                    clone.HandleB.Position = transform.InverseTransformDirection(tmpB);
                    clone.Direction = transform.InverseTransformDirection(tmpD);

                    Nodes.Add(clone);
                }
            }
            // Merge the handle in the opposite direction
            else
            {
                // Walks the target backwards because its last node is the one touching our end.
                for (int index = target.Nodes.Count - 1; index >= 0; index--)
                {
                    Node node = target.Nodes[index];

                    // Here the skipped node's HandleB is written into our last node's HandleA.
                    if (index == target.Nodes.Count - 1)
                    {
                        Vector3 handlePosition = target.transform.TransformDirection(node.HandleB.Position);
                        Nodes[Nodes.Count - 1].HandleA.Position = transform.InverseTransformDirection(handlePosition);
                        continue;
                    }

                    Vector3 tmpP = target.transform.TransformPoint(node.Position);
                    Vector3 tmpA = target.transform.TransformDirection(node.HandleA.Position);
                    Vector3 tmpB = target.transform.TransformDirection(node.HandleB.Position);
                    Vector3 tmpD = target.transform.TransformDirection(node.Direction);
                    
                    Node clone = node.Copy();
                    clone.Path = this;

                    clone.Position = transform.InverseTransformPoint(tmpP);
                    // Traversal is reversed, so incoming and outgoing handles swap roles; on a
                    // LinkedBezier path each handle assignment also re-aims the opposite handle,
                    // so the later HandleB assignment decides the pair's direction.
                    clone.HandleA.Position = transform.InverseTransformDirection(tmpB);
                    clone.HandleB.Position = transform.InverseTransformDirection(tmpA);
                    clone.Direction = transform.InverseTransformDirection(tmpD);

                    Nodes.Add(clone);
                }
            }
            
            // Be sure to propagate the hierarchy last to update faster
            PropagateHierarchy();
        }

        // Clearing the list keeps a second Merge from appending the same targets again; the
        // rebuild then runs right away instead of waiting for Update.
        mergeTarget = new Path[0];
        RefreshCache();
    }

    [Inspect]
    public PathType Type
    {
        get { return type; }
        set
        {
            if (type != value)
            {
                type = value;
                RefreshCache();
            }
        }
    }

    /// <summary>
    /// The inspector shows this and the reduction settings only for non-linear types, since a
    /// linear path samples each node once and ignores precision.
    /// </summary>
    [Inspect("IsNotLinear")]
    public int Precision
    {
        get { return precision; }
        set
        {
            if (precision != value)
            {
                // The raw value is compared before clamping, so setting 100 while precision is
                // already 40 still clamps to 40 and rebuilds the cache.
                precision = Mathf.Clamp(value, MIN_PRECISION, MAX_PRECISION);
                RefreshCache();
            }
        }
    }

    public bool IsNotLinear()
    {
        return type != PathType.Linear;
    }

    [Inspect]
    public bool Closed
    {
        get { return closed; }
        set
        {
            if (closed != value)
            {
                closed = value;
                RefreshCache();
            }
        }
    }

    [Inspect("IsNotLinear")]
    public bool Reduction
    {
        get { return reduction; }
        set 
        {
            if (reduction != value)
            {
                reduction = value;
                RefreshCache();
            }
        }
    }

    [Inspect("IsNotLinear")]
    public float ReductionThreshold
    {
        get { return reductionThreshold; }
        set
        {
            if (reductionThreshold != value)
            {
                reductionThreshold = value;
                RefreshCache();
            }
        }
    }

    public bool DrawGizmo
    {
        get { return drawGizmo; }
        set { drawGizmo = value; }
    }

    [Inspect]
    public List<Node> Nodes
    {
        get { return nodes; }
        set { nodes = value; }
    }
    #endregion

    #region Messages
    /// <summary>
    /// Handle back-links are not serialized, so they are restored every time the component is
    /// enabled.
    /// </summary>
    private void OnEnable()
    {
        PropagateHierarchy();
    }

    /// <summary>
    /// Ensures the path always has at least one node, and rebuilds if the serialized position and
    /// direction arrays disagree in length.
    /// </summary>
    private void Awake()
    {
        if (Nodes.Count == 0)
            Nodes.Add(new Node());

        // A length mismatch would break GetDirection, which indexes cachedDirection using the
        // position count.
        if (cachedDirection.Length != cachedPosition.Length)
            RefreshCache();
    }
    #endregion

    /// <summary>
    /// Runs once, lazily, from the first evaluation or query.
    /// </summary>
    private void Init()
    {
        if (initialized) return;
        // The flag is set before RefreshCache, which calls Evaluate, which calls Init again;
        // setting it first stops that recursion.
        initialized = true;

        PropagateHierarchy();

        if (cachedLength.Length == 0)
            RefreshCache();
    }

    /// <summary>
    /// Called through IDataChanged when the inspector edits data; links nodes first so the rebuild
    /// evaluates handles that know their node.
    /// </summary>
    public void DataChanged()
    {
        PropagateHierarchy();
        RefreshCache();
    }

    /// <summary>
    /// Setting Node.Path also sets both handles' Node, which Handle.Position and
    /// Handle.GetGlobalPosition rely on.
    /// </summary>
    public void PropagateHierarchy()
    {
        foreach (Node node in nodes)
            node.Path = this;
    }

    private void OnDrawGizmos()
    {
        if (!drawGizmo) return;

        for (int i = 0; i < cachedPosition.Length - 1; i++)
        {
            // The colour runs from green at the first cached point to red at the last, showing the
            // direction of travel.
            Gizmos.color = Color.Lerp(Color.green, Color.red, (float)i / (cachedPosition.Length - 1));

            Gizmos.DrawLine(transform.position + transform.rotation * cachedPosition[i], 
                            transform.position + transform.rotation * cachedPosition[i + 1]);
        }

        Gizmos.color = Color.white;
        foreach (Node node in nodes)
            Gizmos.DrawSphere(node.GetGlobalPosition(), 0.25f);
    }

    /// <summary>
    /// Applies a deferred rebuild at most once per Update, however many setters requested it.
    /// </summary>
    private void Update()
    {
        if (refreshCache)
        {
            RefreshCache();
            refreshCache = false;
        }
    }

    /// <summary>
    /// Used by node and handle setters so that dragging many values does not rebuild the cache on
    /// each change.
    /// </summary>
    public void RequestCacheRefresh()
    {
        refreshCache = true;
    }

    /// <summary>
    /// Samples the whole path at evenly spaced t, converts samples into local space, optionally
    /// reduces them, then recomputes segment lengths and total length; does nothing when there are
    /// no nodes.
    /// </summary>
    public void RefreshCache()
    {
        if (nodes.Count == 0) return;
        
        // Evaluate returns world points, so removing the position and applying the inverse
        // rotation makes the cache local; GetPosition and the gizmo code reverse this.
        Quaternion rotation = Quaternion.Inverse(transform.rotation);
        Vector3 offset = transform.position;

        List<Vector3> tmpPos = new List<Vector3>();
        List<Vector3> tmpDir = new List<Vector3>();
        
        int positionCount = 0;
        // Linear samples land exactly on nodes: 4 open nodes give 4 samples at t = 0, 1/3, 2/3, 1.
        // Other types take precision samples per span, so 4 open nodes at precision 12 give 3 * 12
        // = 36 samples, and a closed path adds the wrap-around span.
        if (type == PathType.Linear)
            positionCount = Nodes.Count + (Closed ? 1 : 0);
        else
            positionCount = ((Nodes.Count - 1) + (Closed ? 1 : 0)) * precision;

        if (positionCount > 0)
        {
            // Cache all the interpolated positions
            for (int i = 0; i < positionCount; i++)
            {
                // Dividing by positionCount - 1 makes the last sample land on t = 1 exactly.
                tmpPos.Add(rotation * (Evaluate((float)i / (positionCount - 1)) - offset));
                tmpDir.Add(rotation * EvaluateDirection((float)i / (positionCount - 1)));
            }
        }

        // Reduce the resulting list to keep only relevants points
        if (reduction && tmpPos.Count >= 3)
        {
            // Walks backwards over interior points only, so the first and last samples always stay
            // and a removal does not move the points not yet visited; after a removal, the next
            // test compares against the surviving neighbour.
            for (int i = tmpPos.Count - 2; i > 0; i--)
            {
                Vector3 d1 = tmpPos[i] - tmpPos[i + 1];
                Vector3 d2 = tmpPos[i - 1] - tmpPos[i];

                float angle = Vector3.Angle(d1, d2);

                // Vector3.Angle is in degrees, so the default threshold 0.5 drops points where the
                // path bends by less than half a degree.
                if (angle < ReductionThreshold || Vector3.Magnitude(d1) < MIN_LENGTH || Vector3.Magnitude(d2) < MIN_LENGTH)
                {
                    tmpPos.RemoveAt(i);
                    tmpDir.RemoveAt(i);
                }
            }
        }

        cachedPosition = tmpPos.ToArray();
        cachedDirection = tmpDir.ToArray();

        // Cache all the interpolated lenghts
        if (cachedPosition.Length > 1)
        {
            // For a closed path the final entry is replaced by the distance from the
            // second-to-last point to cachedPosition[0].
            cachedLength = new float[cachedPosition.Length - 1];
            for (int i = 0; i < cachedPosition.Length - 1; i++)
                cachedLength[i] = Vector3.Distance(cachedPosition[i], cachedPosition[i + 1]);

            // Link the last segment to the first cached position to close the path
            if (Closed)
                cachedLength[cachedPosition.Length - 2] = Vector3.Distance(cachedPosition[cachedPosition.Length - 2], cachedPosition[0]);
        }
        
        totalLength = GetTotalLength();
    }
    #region Evaluation
    /// <summary>
    /// Maps t in [0, 1] over the whole path to a world-space point, clamping t first; types outside
    /// the switch give Vector3.zero.
    /// </summary>
    public Vector3 Evaluate(float t)
    {
        if (!initialized)
            Init();

        t = Mathf.Clamp(t, 0, 1);

        switch (type)
        {
            case PathType.Linear:
                return EvaluateLinear(t);
            case PathType.CubicSpline:
                return EvaluateHermite(t);
            case PathType.BSpline:
                return EvaluateBSpline(t);
            case PathType.LinkedBezier:
                return EvaluateBezier(t);
            case PathType.FreeBezier:
                return EvaluateBezier(t);
            default:
                return Vector3.zero;
        }
    }

    /// <summary>
    /// Returns the nearest world point on the cached polyline and its distance along the path.
    /// </summary>
    public Vector3 Project(Vector3 position, out float distance)
    {
        return Project(position, 0, out distance);
    }
    
    /// <summary>
    /// Tests every cached point and, for each segment, the perpendicular foot of the point when it
    /// falls between the segment's ends, keeping the smallest squared distance. A non-zero offset
    /// shifts the found distance and returns GetPosition at that new distance instead of the
    /// projected point.
    /// </summary>
    public Vector3 Project(Vector3 position, float offset, out float distance)
    {
        if (!initialized)
            Init();

        // Cached points are local, so the query point is brought into the same space.
        position = transform.InverseTransformPoint(position);

        Vector3 localPoint = Vector3.zero;
        Vector3 A, B;

        float minDistance = Mathf.Infinity;
        float pathDistance = 0, dist = 0, dX = 0;

        distance = 0;

        // It will cycle through all the sub segments of each node to compute the projection
        for (int i = 0; i < cachedPosition.Length; i++)
        {
            // Keep the distance between all nodes because there are cached values
            // But don't take the sub segment inside the nodes
            if (i > 0)
                pathDistance += cachedLength[i - 1];

            // Skip this vertex if the distance to the node is higher that the closest one
            A = cachedPosition[i];
            // Squared distances are compared throughout, which keeps the ordering without square
            // roots.
            dist = (position - A).sqrMagnitude;

            if (minDistance > dist)
            {
                minDistance = dist;
                localPoint = A;
                distance = pathDistance;
            }

            if (i >= cachedPosition.Length - 1) break;

            B = cachedPosition[i + 1];

            // Check if the closest is on the line
            Vector3 localPointTmp = PointLineProjection(ref A, ref B, ref position);

            // A foot outside the segment is skipped; the segment's endpoints are still covered by
            // the vertex tests.
            if (!IsPointOnLine(ref A, ref B, ref localPointTmp)) continue;

            dX = (position - localPointTmp).sqrMagnitude;

            if (minDistance > dX)
            {
                minDistance = dX;
                localPoint = localPointTmp;
                // Distance along the path is the arc length up to A plus how far the foot lies
                // along segment AB.
                distance = pathDistance + Vector3.Distance(localPointTmp, A);
            }
        }
        
        localPoint = transform.TransformPoint(localPoint);
        distance += offset;

        // With zero offset the projected point is returned directly, avoiding a second walk over
        // the cache.
        if (offset == 0)
            return localPoint;
        else
            return GetPosition(distance);
    }
    #endregion

    /// <summary>
    /// Reflects the path across its local YZ plane by negating x of every node position, handle and
    /// direction; the cache is rebuilt on the next Update.
    /// </summary>
    [Inspect]
    public void Mirror()
    {
        PropagateHierarchy();

        for (int i = 0; i < Nodes.Count; i++)
        {
            Node node = Nodes[i];

            Vector3 tmpPosition = node.Position;
            tmpPosition.x = -tmpPosition.x;
            node.Position = tmpPosition;

            Vector3 tmpHandleA = node.HandleA.Position;
            Vector3 tmpHandleB = node.HandleB.Position;

            tmpHandleA.x = -tmpHandleA.x;
            tmpHandleB.x = -tmpHandleB.x;

            node.HandleA.Position = tmpHandleA;
            node.HandleB.Position = tmpHandleB;

            Vector3 tmpDirection = node.Direction;
            tmpDirection.x = -tmpDirection.x;
            node.Direction = tmpDirection;
        }

        RequestCacheRefresh();
    }

    /// <summary>
    /// Folds the local rotation into node positions, handles and directions, then resets the
    /// rotation to identity. Node world positions use transform.rotation, so the shape keeps its
    /// world placement when the parent has no rotation.
    /// </summary>
    [Inspect]
    public void ResetRotation()
    {
        PropagateHierarchy();

        for (int i = 0; i < Nodes.Count; i++)
        {
            Node node = Nodes[i];
            // Read inside the loop, but it stays the same because the transform is only reset
            // after the loop.
            Quaternion rotation = transform.localRotation;

            // Move back all the positions and restore it in the new space
            Vector3 tmpPosition = node.Position;
            tmpPosition = rotation * tmpPosition;
            node.Position = tmpPosition;

            // Move back all the handles and restore it in the new space
            Vector3 tmpHandleA = node.HandleA.Position;
            Vector3 tmpHandleB = node.HandleB.Position;

            tmpHandleA = rotation * tmpHandleA;
            tmpHandleB = rotation * tmpHandleB;

            node.HandleA.Position = tmpHandleA;
            node.HandleB.Position = tmpHandleB;

            // Move back all the directions and restore it in the new space
            Vector3 tmpDirection = node.Direction;
            tmpDirection = rotation * tmpDirection;
            node.Direction = tmpDirection;
        }

        transform.localRotation = Quaternion.identity;
        RequestCacheRefresh();
    }

    private float GetTotalLength()
    {
        if (!initialized)
            Init();

        float distance = 0;

        // Sums the segment lengths RefreshCache computed; with fewer than two cached points this
        // is 0.
        for (int i = 0; i < cachedLength.Length; i++)
            distance += cachedLength[i];

            return distance;
    }

    /// <summary>
    /// Converts a normalized t to distance along the path by evaluating the point and projecting it
    /// back onto the cached polyline.
    /// </summary>
    public float GetDistance(float t)
    {
        if (!initialized)
            Init();

        float distance;
        Project(Evaluate(t), out distance);

        return distance;
    }

    /// <summary>
    /// Same search as Project, but only the distance along the path is kept.
    /// </summary>
    private float GetDistance(Vector3 position)
    {
        if (!initialized)
            Init();

        position = transform.InverseTransformPoint(position);

        Vector3 A, B;

        float minDistance = Mathf.Infinity;
        float dist = 0, spentDistance = 0, pathDistance = 0;

        // It will cycle through all the sub segments of each node to compute the projection
        for (int i = 0; i < cachedPosition.Length; i++)
        {
            // Keep the distance between all nodes because there are cached values
            // But don't take the sub segment inside the nodes
            if (i > 0)
                pathDistance += cachedLength[i - 1];

            // Skip this vertex if the distance to the node is higher that the closest one
            A = cachedPosition[i];
            dist = (position - A).sqrMagnitude;

            if (minDistance > dist)
            {
                minDistance = dist;
                spentDistance = pathDistance;
            }

            if (i >= cachedPosition.Length - 1) break;

            B = cachedPosition[i + 1];

            // Check if the closest is on the line
            Vector3 localPoint = PointLineProjection(ref A, ref B, ref position);

            if (!IsPointOnLine(ref A, ref B, ref localPoint)) continue;

            dist = (position - localPoint).sqrMagnitude;

            if (minDistance > dist)
            {
                minDistance = dist;
                spentDistance = pathDistance + Vector3.Distance(localPoint, A);
            }
        }

        return spentDistance;
    }

    /// <summary>
    /// Finds the segment whose end first reaches the given distance; for example lengths [1, 2, 3]
    /// and distance 2.5 give 1, since 1 + 2 = 3 is the first sum that reaches 2.5. Returns -1 with
    /// no cache and the last segment for distances past the end.
    /// </summary>
    private int GetPositionIndex(float distance)
    {
        if (!initialized)
            Init();

        if (cachedPosition.Length == 0) return -1;

        // Use the modulo if the path is closed to include successive cycles
        if (Closed)
        { 
            // Closed paths wrap: with length 10, distance 23 loses two full cycles and becomes 3.
            float length = TotalLength;
            if (distance > length)
            {
                int cycles = (int)(distance / length);
                distance -= length * cycles;
            }
        }

        // Search the position and check if it's in the current segment
        float spentDistance = 0;
        for (int i = 0; i < cachedLength.Length; i++)
        {
            spentDistance += cachedLength[i];

            if (spentDistance >= distance)
                return i;
        }

        return cachedLength.Length - 1;
    }

    /// <summary>
    /// Walks the segment lengths to the one containing the distance and interpolates inside it,
    /// returning a world point built from rotation and position. Vector3.Lerp clamps its factor, so
    /// a negative distance returns the first point.
    /// </summary>
    public Vector3 GetPosition(float distance)
    {
        if (!initialized)
            Init();

        if (cachedPosition.Length == 0) return Vector3.zero;

        // Use the modulo if the path is closed to include successive cycles
        if (Closed)
        {
            float length = TotalLength;
            if (distance > length)
            {
                int cycles = (int)(distance / length);
                distance -= length * cycles;
            }
        }

        // Search the position and check if it's in the current segment
        float spentDistance = 0;
        // On leaving this loop, no segment contained the distance, which includes distances at or
        // past the end of an open path.
        for (int i = 0; i < cachedLength.Length; i++)
        {
            if (spentDistance + cachedLength[i] > distance)
                return transform.rotation * Vector3.Lerp(cachedPosition[i], cachedPosition[i + 1], (distance - spentDistance) / cachedLength[i])
                        + transform.position;

            spentDistance += cachedLength[i];
        }

        // If only one cached position is available, return it
        if (cachedPosition.Length == 1)
            return cachedPosition[0];

        // If the search failed, return the end of the path
        return transform.rotation * cachedPosition[cachedPosition.Length - 1] + transform.position;
    }

    /// <summary>
    /// Returns the normalized world direction of the cached segment that contains the distance,
    /// with distances outside [0, length] using the first or last segment.
    /// </summary>
    public Vector3 GetTangeant(float distance)
    {
        float length = TotalLength;

        if (cachedPosition.Length < 2) return Vector3.zero;

        if (distance <= 0) 
            return Vector3.Normalize(transform.rotation * cachedPosition[1] - transform.rotation * cachedPosition[0]);

        if (distance >= length)
            return Vector3.Normalize(transform.rotation * cachedPosition[cachedPosition.Length - 1] - transform.rotation * cachedPosition[cachedPosition.Length - 2]);

        // Distances inside the path are between 0 and length here, so GetPositionIndex does not
        // need to wrap them.
        int index = GetPositionIndex(distance);

        if (index == 0)
            return Vector3.Normalize(transform.rotation * cachedPosition[1] - transform.rotation * cachedPosition[0]);

        return Vector3.Normalize(transform.rotation * cachedPosition[index + 1] - transform.rotation * cachedPosition[index]);
    }

    /// <summary>
    /// Like GetPosition but blends the cached node directions; the result is a lerp of two unit
    /// vectors, so its length can be less than one.
    /// </summary>
    public Vector3 GetDirection(float distance)
    {
        if (!initialized)
            Init();

        if (cachedDirection.Length == 0) return Vector3.zero;

        // Use the modulo to include successive cycles
        float length = TotalLength;

        // Unlike GetPosition, this wraps distances past the end whether or not the path is closed.
        if (distance > length)
        {
            int cycles = (int)(distance / length);
            distance -= length * cycles;
        }

        // Search the position and check if it's in the current segment
        float spentDistance = 0;
        for (int i = 0; i < cachedLength.Length; i++)
        {
            if (spentDistance + cachedLength[i] > distance)
                return transform.rotation * Vector3.Lerp(cachedDirection[i], cachedDirection[i + 1], (distance - spentDistance) / cachedLength[i]);

            spentDistance += cachedLength[i];
        }

        // If only one cached position is available, return it
        if (cachedDirection.Length == 1)
            return cachedDirection[0];

        // If the search failed, return the end of the path
        return transform.rotation * cachedDirection[cachedPosition.Length - 1];
    }

    /// <summary>
    /// Spherically blends the directions of the two nodes bounding the segment at t, wrapping to
    /// the first node on a closed path.
    /// </summary>
    public Vector3 EvaluateDirection(float t)
    {
        if (Nodes.Count > 1)
        {
            float mod;
            int index = GetIndex(t, out mod);
            int nIndex;

            if (index < Nodes.Count - 1)
                nIndex = index + 1;
            else if (Closed)
                nIndex = 0;
            else
                return Nodes[index].GetGlobalDirection();

            // Slerp between unit directions keeps the blend on a great arc; normalizing guards the
            // result length.
            return Vector3.Normalize(Vector3.Slerp(Nodes[index].GetGlobalDirection(), Nodes[nIndex].GetGlobalDirection(), mod));
        }

        // Returns the first node's direction if only one node is available
        return Nodes[0].GetGlobalDirection();
    }

    /// <summary>
    /// Both t values go through projection, so the result is arc length along the cached polyline.
    /// </summary>
    public float GetDistanceBetween(float t1, float t2)
    {
        return GetDistance(t2) - GetDistance(t1);
    }

    /// <summary>
    /// Arc length from the start up to cached point index.
    /// </summary>
    private float GetIndexedLength(int index)
    {
        float distance = 0;

        for (int i = 0; i < index; i++)
            distance += cachedLength[i];

        return distance;
    }

    /// <summary>
    /// Sums one node span's lengths assuming the cache holds precision entries per span, the layout
    /// RefreshCache produces when reduction removes no points; the last node has no span and
    /// returns 0.
    /// </summary>
    private float GetNodeLength(int index)
    {
        float distance = 0;

        if (index >= Nodes.Count - 1) return distance;

        for (int i = index * precision; i < index * precision + precision; i++)
            distance += cachedLength[i];

        return distance;
    }

    /// <summary>
    /// Splits t into a segment index and a local fraction mod in [0, 1]. With 4 open nodes there
    /// are 3 segments of 1/3 each, so t = 0.5 gives index 1 and mod 0.5. The t == 1 case pins to
    /// the end of the last segment instead of producing an index one past it.
    /// </summary>
    private int GetIndex(float t, out float mod)
    {
        int segments = Closed ? Nodes.Count : Nodes.Count - 1;
        float part = 1f / segments;

        mod = 0;
        int index = 0;

        if (t == 1)
        {
            index = segments - 1;
            mod = 1;
        }
        else if (t != 0)
        {
            index = (int)(t / part);
            mod = (t % part) / part;
        }

       return index;
    }

    /// <summary>
    /// Returns the foot of the perpendicular from P onto line AB; the normalized dot times |D2| /
    /// |D1| equals (D1 . D2) / |D1|^2. For A = (0,0,0), B = (2,0,0), P = (1,1,0) that factor is
    /// 0.5, giving (1,0,0).
    /// </summary>
    private Vector3 PointLineProjection(ref Vector3 A, ref Vector3 B, ref Vector3 P)
    {
        Vector3 D1 = B - A;
        Vector3 D2 = P - A;

        float dot = Vector3.Dot(Vector3.Normalize(D1), Vector3.Normalize(D2));

        return A + D1 * (dot * (D2.magnitude / D1.magnitude));
    }

    /// <summary>
    /// True when P lies between A and B: either it coincides with an endpoint, or the direction
    /// from A to P matches AB and the direction from B to P matches BA within THRESHOLD.
    /// </summary>
    private bool IsPointOnLine(ref Vector3 A, ref Vector3 B, ref Vector3 P)
    {
        Vector3 DirAB = Vector3.Normalize(B - A);
        Vector3 DirAP = Vector3.Normalize(P - A);
        Vector3 DirBP = Vector3.Normalize(P - B);

        // Normalizing a zero vector gives zero, so a zero-length result means P sits on A or B.
        if (DirAP.sqrMagnitude <= THRESHOLD || DirBP.sqrMagnitude <= THRESHOLD)
            return true;

        float oneMinusDot1 = 1- Vector3.Dot(DirAB, DirAP);
        float oneMinusDot2 = 1- Vector3.Dot(-DirAB, DirBP);

        if (oneMinusDot1 <= THRESHOLD && oneMinusDot1 >= -THRESHOLD &&
            oneMinusDot2 <= THRESHOLD && oneMinusDot2 >= -THRESHOLD)
            return true;

        return false;
    }

    #region Interpolation
    /// <summary>
    /// Collects node world positions, repeats the first one at the end when closed, and lerps
    /// inside the segment chosen by GetIndex.
    /// </summary>
    private Vector3 EvaluateLinear(float t)
    {
        Vector3 value = Vector3.zero;

        if (Nodes.Count > 1)
        {
            // Gather all positions
            int segments = Closed ? Nodes.Count : Nodes.Count - 1;

            // Holds segments + 1 entries, so index + 1 is always valid for indices GetIndex
            // returns.
            Vector3[] positions = new Vector3[segments + 1];
            for (int i = 0; i < Nodes.Count; i++)
                positions[i] = Nodes[i].GetGlobalPosition();

            if (Closed)
                positions[Nodes.Count] = Nodes[0].GetGlobalPosition();

            // Compute the position on the whole path
            float mod = 0;
            int index = GetIndex(t, out mod);

            Vector3 v0 = positions[index++];
            Vector3 v1 = positions[index];

            // Compute the real position on the segment
            value = LinearInterpolate(v0, v1, mod);
        }

        return value;
    }
    
    private Vector3 LinearInterpolate(Vector3 v0, Vector3 v1, float t)
    {
        return Vector3.Lerp(v0, v1, t);
    }

    /// <summary>
    /// Catmull-Rom style cubic that passes through every node; each segment needs the nodes before
    /// and after it, so the array is padded at both ends.
    /// </summary>
    private Vector3 EvaluateHermite(float t)
    {
        Vector3 value = Vector3.zero;

        if (Nodes.Count > 1)
        {
            // Gather all positions
            Vector3[] positions;
            // Closed padding wraps around: slot 0 holds the last node and the tail repeats the
            // first two or three nodes. With 4 nodes the array is [N3, N0, N1, N2, N3, N0, N1,
            // N2], enough neighbours for all 4 segments.
            if (Closed)
            {
                if (Nodes.Count > 2)
                    positions = new Vector3[Nodes.Count + 4];
                else
                    positions = new Vector3[Nodes.Count + 3];

                // Two previous positions
                positions[0] = Nodes[Nodes.Count - 1].GetGlobalPosition();
                // count counts down so the nodes are written to the last count slots in order;
                // with two nodes only two tail slots exist.
                int count = Nodes.Count > 2 ? 3 : 2;
                positions[positions.Length - (count--)] = Nodes[0].GetGlobalPosition();
                positions[positions.Length - (count--)] = Nodes[1].GetGlobalPosition();

                if (Nodes.Count > 2)
                    positions[positions.Length - count] = Nodes[2].GetGlobalPosition();
            }
            else
            {
                // Open padding repeats the first and last node as their own outer neighbours.
                positions = new Vector3[Nodes.Count + 2];

                // Two previous positions
                positions[0] = Nodes[0].GetGlobalPosition();
                positions[positions.Length - 1] = Nodes[Nodes.Count - 1].GetGlobalPosition();
            }

            // Two next positions
            for (int i = 0; i < Nodes.Count; i++)
                positions[i + 1] = Nodes[i].GetGlobalPosition();

            // Compute the position on the whole path
            float mod = 0;
            int index = GetIndex(t, out mod);

            // Segment index uses positions index..index + 3, and the curve runs from the second to
            // the third of these.
            Vector3 v0 = positions[index++];
            Vector3 v1 = positions[index++];
            Vector3 v2 = positions[index++];
            Vector3 v3 = positions[index];

            // Compute the real position on the segment
            value = HermiteInterpolate(v0, v1, v2, v3, mod);
        }

        return value;
    }
    
    /// <summary>
    /// Cubic whose value is v1 at t = 0 and v2 at t = 1, with tangents set by the neighbouring
    /// points v0 and v3.
    /// </summary>
    private Vector3 HermiteInterpolate(Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3, float t)
    {
        float squared = t * t;

        Vector3 a0 = -0.5f * v0 + 1.5f * v1 - 1.5f * v2 + 0.5f * v3;
        Vector3 a1 = v0 - 2.5f * v1 + 2.0f * v2 - 0.5f * v3;
        Vector3 a2 = -0.5f * v0 + 0.5f * v2;
        Vector3 a3 = v1;

        return a0 * t * squared + a1 * squared + a2 * t + a3;
    }

    /// <summary>
    /// Uses the same padded neighbour layout as EvaluateHermite, but the uniform B-spline smooths
    /// past the nodes instead of passing through them.
    /// </summary>
    private Vector3 EvaluateBSpline(float t)
    {
        Vector3 value = Vector3.zero;

        if (Nodes.Count > 1)
        {
            // Gather all positions
            Vector3[] positions;
            if (Closed)
            {
                if (Nodes.Count > 2)
                    positions = new Vector3[Nodes.Count + 4];
                else
                    positions = new Vector3[Nodes.Count + 3];

                // Two previous positions
                positions[0] = Nodes[Nodes.Count - 1].GetGlobalPosition();
                int count = Nodes.Count > 2 ? 3 : 2;
                positions[positions.Length - (count--)] = Nodes[0].GetGlobalPosition();
                positions[positions.Length - (count--)] = Nodes[1].GetGlobalPosition();

                if (Nodes.Count > 2)
                    positions[positions.Length - count] = Nodes[2].GetGlobalPosition();
            }
            else
            {
                positions = new Vector3[Nodes.Count + 2];

                // Two previous positions
                positions[0] = Nodes[0].GetGlobalPosition();
                positions[positions.Length - 1] = Nodes[Nodes.Count - 1].GetGlobalPosition();
            }

            // Two next positions
            for (int i = 0; i < Nodes.Count; i++)
                positions[i + 1] = Nodes[i].GetGlobalPosition();

            // Compute the position on the whole path
            float mod = 0;
            int index = GetIndex(t, out mod);

            Vector3 v0 = positions[index++];
            Vector3 v1 = positions[index++];
            Vector3 v2 = positions[index++];
            Vector3 v3 = positions[index];

            // Compute the real position on the segment
            value = BSplineInterpolate(v0, v1, v2, v3, mod);
        }

        return value;
    }

    /// <summary>
    /// Uniform cubic B-spline blending in Horner form; 0.166666 is 1/6. At t = 0 the value is (v1 +
    /// 4 * v2 + v3) / 6, so x values 0, 6, 0 give 4 rather than the node's 6.
    /// </summary>
    private Vector3 BSplineInterpolate(Vector3 v1, Vector3 v2, Vector3 v3, Vector3 v4, float t)
    {
        float[] cX = new float[4];
        float[] cY = new float[4];
        float[] cZ = new float[4];

        cX[0] = (-v1.x + 3 * v2.x - 3 * v3.x + v4.x) * 0.166666f;
        cX[1] = (3 * v1.x - 6 * v2.x + 3 * v3.x) * 0.166666f;
        cX[2] = (-3 * v1.x + 3 * v3.x) * 0.166666f;
        cX[3] = (v1.x + 4 * v2.x + v3.x) * 0.166666f;

        cY[0] = (-v1.y + 3 * v2.y - 3 * v3.y + v4.y) * 0.166666f;
        cY[1] = (3 * v1.y - 6 * v2.y + 3 * v3.y) * 0.166666f;
        cY[2] = (-3 * v1.y + 3 * v3.y) * 0.166666f;
        cY[3] = (v1.y + 4 * v2.y + v3.y) * 0.166666f;

        cZ[0] = (-v1.z + 3 * v2.z - 3 * v3.z + v4.z) * 0.166666f;
        cZ[1] = (3 * v1.z - 6 * v2.z + 3 * v3.z) * 0.166666f;
        cZ[2] = (-3 * v1.z + 3 * v3.z) * 0.166666f;
        cZ[3] = (v1.z + 4 * v2.z + v3.z) * 0.166666f;

        return new Vector3
        {
            x = cX[3] + t * (cX[2] + t * (cX[1] + t * cX[0])),
            y = cY[3] + t * (cY[2] + t * (cY[1] + t * cY[0])),
            z = cZ[3] + t * (cZ[2] + t * (cZ[1] + t * cZ[0]))
        };
    }

    /// <summary>
    /// Each segment runs from a node to the next, shaped by the first node's HandleA and the next
    /// node's HandleB; a closed path reuses the first node as the final end.
    /// </summary>
    private Vector3 EvaluateBezier(float t)
    {
        Vector3 value = Vector3.zero;

        if (Nodes.Count > 1)
        {
            // Gather all points
            int segments = Closed ? Nodes.Count : Nodes.Count - 1;
            
            Node[] points = new Node[segments + 1];
            for (int i = 0; i < Nodes.Count; i++)
                points[i] = Nodes[i];

            if (Closed)
                points[Nodes.Count] = Nodes[0];

            // Compute the position on the whole path
            float mod = 0;
            int index = GetIndex(t, out mod);

            // The post-increment moves index to the segment's end node after reading the start
            // node's HandleA.
            Vector3 v0 = points[index].GetGlobalPosition();
            Vector3 v1 = points[index++].HandleA.GetGlobalPosition();
            Vector3 v2 = points[index].GetGlobalPosition();
            Vector3 v3 = points[index].HandleB.GetGlobalPosition();

            // Compute the real position on the segment
            value = BezierInterpolate(v0, v1, v3, v2, mod);
        }

        return value;
    }

    /// <summary>
    /// Standard cubic Bezier in Bernstein form: v0 and v3 are the ends, v1 and v2 the control
    /// points.
    /// </summary>
    private Vector3 BezierInterpolate(Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3, float t)
    {
        float u = 1 - t;
        float tt = t * t;
        float uu = u * u;
        float uuu = uu * u;
        float ttt = tt * t;

        Vector3 p = uuu * v0;
        p += 3f * uu * t * v1;
        p += 3f * u * tt * v2;
        p += ttt * v3;

        return p;
    }
    #endregion

    #region Classes
    /// <summary>
    /// Shared base for nodes and handles, where the meaning of position differs by subclass.
    /// </summary>
    [System.Serializable][Expandable][AdvancedInspector]
    public abstract class Point
    {
        [SerializeField]
        protected Vector3 position = default(Vector3);

        public abstract Vector3 Position { get; set; }
        public abstract Vector3 GetGlobalPosition();
        public abstract Vector3 GetGlobalDirection();
    }

    /// <summary>
    /// A path node holding a position relative to the path, a unit direction, two Bezier handles
    /// and an optional data object.
    /// </summary>
    [System.Serializable][AdvancedInspector][Expandable]
    public class Node : Point
    {
       [SerializeField]
        private PathData data;
        [SerializeField]
        private Path path;
        [SerializeField]
        protected Vector3 direction = Vector3.up;
        /// <summary>
        /// Defaults point the two handles in opposite directions: HandleA forward, HandleB back.
        /// </summary>
        [SerializeField]
        private Handle handleA = new Handle(Vector3.forward);
        [SerializeField]
        private Handle handleB = new Handle(Vector3.back);

        public Node()
        { }

        [Inspect]
        public Vector3 Direction
        {
            get { return direction; }
            set
            {
                if (direction != value)
                {
                    // Stored normalized, so direction always has unit length unless it is given a
                    // zero vector.
                    direction = value.normalized;

                    if (Path != null)
                        Path.RequestCacheRefresh();
                }
            }
        }

        [Inspect]
        public override Vector3 Position
        {
            get { return position; }
            set
            {
                if (position != value)
                {
                    position = value;

                    if (Path != null)
                        Path.RequestCacheRefresh();
                }
            }
        }

        [DisplayAsParent, Inspect("IsBezier"), Descriptor(Name = "Handle A Position")]
        public Handle HandleA
        {
            get { return handleA; }
            set { handleA = value; }
        }

        [DisplayAsParent, Inspect("IsBezier"), Descriptor(Name = "Handle B Position")]
        public Handle HandleB
        {
            get { return handleB; }
            set { handleB = value; }
        }

        [CreateDerived, Inspect]
        public PathData Data
        {
            get { return data; }
            set { data = value; }
        }

        /// <summary>
        /// Setting the path also links both handles back to this node, which is what restores their
        /// non-serialized links after loading.
        /// </summary>
        public Path Path
        {
            get { return path; }
            set 
            {
                handleA.Node = this;
                handleB.Node = this;
                path = value;
            }
        }

        /// <summary>
        /// Lets the inspector show handles only when the owning path uses a Bezier type.
        /// </summary>
        public bool IsBezier()
        {
            if (this.Path != null)
                return Path.Type == PathType.FreeBezier || Path.Type == PathType.LinkedBezier;

            return false;
        }

        /// <summary>
        /// Builds a detached node with fresh handles and the same values; its Path stays null, so
        /// the setters used here request no refresh.
        /// </summary>
        public Node Copy()
        {
            Node node = new Node();
            
            node.Position = Position;
            node.HandleA = new Handle(HandleA.Position);
            node.HandleA.Node = node;

            node.HandleB = new Handle(HandleB.Position);
            node.HandleB.Node = node;

            node.Direction = Direction;

            // The data object is instantiated, so the copy does not share it with the source node.
            if (Data != null)
                node.Data = (PathData)Instantiate(Data);

            return node;
        }

        /// <summary>
        /// World position from the path's position and rotation applied to the stored position,
        /// without scale; Vector3.zero while unlinked.
        /// </summary>
        public override Vector3 GetGlobalPosition()
        {
            if (path == null) return Vector3.zero;

            return path.transform.position + path.transform.rotation * position;
        }

        public override Vector3 GetGlobalDirection()
        {
            return path.transform.rotation * direction;
        }
    }

    /// <summary>
    /// A Bezier control point stored as an offset from its node.
    /// </summary>
    [System.Serializable][AdvancedInspector][Expandable]
    public class Handle : Point
    {
        /// <summary>
        /// Not serialized, so it is null after loading until Node.Path is set again.
        /// </summary>
        [System.NonSerialized]
        private Node node;

        public Handle(Vector3 position)
        {
            this.position = position;
        }

        public Node Node
        {
            get { return node; }
            set { node = value; }
        }

        /// <summary>
        /// On a LinkedBezier path the other handle is re-aimed to point the opposite way while
        /// keeping its length: setting HandleA to (0,0,2) turns a HandleB of length 1 into
        /// (0,0,-1).
        /// </summary>
        [Inspect]
        public override Vector3 Position
        {
            get { return position; }
            set
            {
                if (position != value)
                {
                    position = value;

                    if (Node.Path != null && Node.Path.Type == PathType.LinkedBezier)
                    {
                        Vector3 normalized = position.normalized;

                        // The opposite handle is changed through SetPosition so its own setter
                        // does not run, which would re-aim this handle again.
                        if (Node.HandleA == this)
                            Node.HandleB.SetPosition(-normalized * Node.HandleB.Position.magnitude);
                        else
                            Node.HandleA.SetPosition(-normalized * Node.HandleA.Position.magnitude);
                    }

                    if (Node.Path != null)
                        Node.Path.RequestCacheRefresh();
                }
            }
        }

        /// <summary>
        /// Writes the field without linking or refresh side effects; used only for the
        /// linked-handle update.
        /// </summary>
        private void SetPosition(Vector3 position)
        {
            this.position = position;
        }
        
        /// <summary>
        /// A world position is the node's world position plus the handle offset rotated by the
        /// path, so moving a node carries its handles along.
        /// </summary>
        public override Vector3 GetGlobalPosition()
        {
            if (node == null || node.Path == null) return Vector3.zero;
            
            return node.GetGlobalPosition() + node.Path.transform.rotation * position;
        }

        public override Vector3 GetGlobalDirection()
        {
            return node.GetGlobalDirection();
        }
    }
    #endregion
}
