/*
 * Static 3D geometry helpers with no shared state, each taking Unity vectors and returning a
 * point, distance, angle or test result. Lines are given by two points and treated as infinite, so
 * nothing is clamped to the segment between them. Planes come either as three points, whose edge
 * cross product gives the normal, or as a point and a normal. Degenerate input such as coincident
 * points or parallel lines yields zero, NaN or infinite values.
 */
using System;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

/// <summary>
/// Math 3D class.
/// </summary>
public static class Math3D
{
	/// <summary>
	/// finds the point in line that is closest to the given point.
	/// </summary>
	/// <param name="linePointA">Line A point.</param>
	/// <param name="linePointB">Line B point.</param>
	/// <param name="point">Point.</param>
	public static Vector3 PointLineProjection(Vector3 linePointA, Vector3 linePointB, Vector3 point)
	{
		// The normalized dot is the cosine, and scaling by |AC|/|AB| turns it into the unclamped
		// fraction of AB to travel, dot(AB, AC)/|AB|². Example: A (0,0,0), B (2,0,0), point
		// (1,1,0) gives 0.707 × 1.414/2 = 0.5, so the result is (1,0,0).
		Vector3 AB = linePointB - linePointA;
		Vector3 AC = point - linePointA;
		
		float d = Vector3.Dot(AB.normalized, AC.normalized);
		d *= AC.magnitude / AB.magnitude;

		return linePointA + AB * d;
	}
	
	/// <summary>
	/// Gets the distance between a line and given point.
	/// </summary>
	/// <returns>The distance to the line ignoring the segment constrains.</returns>
	/// <param name="linePointA">Line A point.</param>
	/// <param name="linePointB">Line B point.</param>
	/// <param name="point">Point.</param>
	public static float PointLineDistance(Vector3 linePointA, Vector3 linePointB, Vector3 point)
	{
		Vector3 AB = linePointB - linePointA;
		Vector3 AC = point - linePointA;
		
		// |AB × AC| is the area of the parallelogram on AB and AC, and dividing by the base |AB|
		// leaves its height. Example: AB (2,0,0), AC (1,1,0) give cross (0,0,2), so the distance
		// is 2/2 = 1.
		return Vector3.Cross(AB, AC).magnitude / AB.magnitude;
	}
	
	/// <summary>
	/// Determines whether a given point lies on the line.
	/// </summary>
	/// <returns><c>true</c> if the point lies on the line; otherwise, <c>false</c>.</returns>
	/// <param name="linePointA">Line point A.</param>
	/// <param name="linePointB">Line point B.</param>
	/// <param name="point">Point.</param>
	public static bool IsPointOnLine(Vector3 linePointA, Vector3 linePointB, Vector3 point)
	{
		Vector3 AB = linePointB - linePointA;
		Vector3 AC = point - linePointA;
		
		// The absolute dot is 1 when AC runs along AB in either direction, so points behind A also
		// pass. Mathf.Approximately allows for rounding in normalization, so the dot need only be
		// close to ±1.
		// A point equal to A normalizes to Unity's zero vector, giving d = 1 and false.
		float d = 1 - Mathf.Abs(Vector3.Dot(AB.normalized, AC.normalized));
		
		return Mathf.Approximately(1 - d, 1f);
	}
	
	/// <summary>
	/// Gets the point of interestion.
	/// </summary>
	/// <returns>The interestion.</returns>
	/// <param name="lineAPointA">Line A point a.</param>
	/// <param name="lineAPointB">Line A point b.</param>
	/// <param name="lineBPointA">Line B point a.</param>
	/// <param name="lineBPointB">Line B point b.</param>
	public static Vector3 LineLineInterestion(Vector3 lineAPointA, Vector3 lineAPointB, Vector3 lineBPointA, Vector3 lineBPointB)
	{
		Vector3 lineA = lineAPointB - lineAPointA;
		Vector3 lineB = lineBPointB - lineBPointA;
		Vector3 lineAC = lineBPointA - lineAPointA;
		
		// normal is perpendicular to both lines and is zero when they are parallel, which makes
		// the divisor on the return line zero. The result always lies on line A.
		Vector3 normal = Vector3.Cross(lineA, lineB);
		Vector3 normalC = Vector3.Cross(lineAC, lineB);
		
		return lineAPointA + lineA * (Vector3.Dot(normalC, normal) / Mathf.Pow(normal.magnitude, 2));
	}
	
	/// <summary>
	/// Gets the distance between two lines.
	/// </summary>
	/// <param name="lineAPointA">Line A point a.</param>
	/// <param name="lineAPointB">Line A point b.</param>
	/// <param name="lineBPointA">Line B point a.</param>
	/// <param name="lineBPointB">Line B point b.</param>
	public static float LineLineDistance(Vector3 lineAPointA, Vector3 lineAPointB, Vector3 lineBPointA, Vector3 lineBPointB)
	{
		Vector3 lineA = lineAPointB - lineAPointA;
		Vector3 lineB = lineBPointB - lineBPointA;
		Vector3 lineAC = lineBPointA - lineAPointA;
		
		Vector3 normal = Vector3.Cross(lineA, lineB);
		
		// Projects the offset between the base points onto the common normal, and Abs drops the
		// side. Example: line A along x through the origin and line B along y through (0,0,3) give
		// normal (0,0,1) and distance 3. Parallel lines give 0/0.
		return Mathf.Abs(Vector3.Dot(lineAC, normal) / normal.magnitude);
	}
	
	/// <summary>
	/// Gets the angle between two lines.
	/// </summary>
	/// <param name="lineAPointA">Line A point a.</param>
	/// <param name="lineAPointB">Line A point b.</param>
	/// <param name="lineBPointA">Line B point a.</param>
	/// <param name="lineBPointB">Line B point b.</param>
	public static float LineLineAngle(Vector3 lineAPointA, Vector3 lineAPointB, Vector3 lineBPointA, Vector3 lineBPointB)
	{
		Vector3 lineA = lineAPointB - lineAPointA;
		Vector3 lineB = lineBPointB - lineBPointA;
		
		// Acos yields 0 to 180 degrees, and because a line has no direction, larger angles are
		// folded back: 120 returns 60.
		float angle = Mathf.Acos(Vector3.Dot(lineA.normalized, lineB.normalized)) * Mathf.Rad2Deg;
		
		if (angle < 90f)
			return angle;
		return 180f - angle;
	}
	
	/// <summary>
	/// finds the point in plane that is closest to the given point.
	/// </summary>
	/// <param name="planePointA">Line A point.</param>
	/// <param name="planePointB">Line B point.</param>
	/// <param name="planePointC">Line C point.</param>
	/// <param name="point">Point.</param>
	public static Vector3 PointPlaneProjection(Vector3 planePointA, Vector3 planePointB, Vector3 planePointC, Vector3 point)
	{
		// The unit normal makes the dot on the next line a signed distance. Example: the plane
		// through (0,0,0), (1,0,0), (0,1,0) has normal (0,0,1), and point (3,4,5) gives dot -5 and
		// projection (3,4,0).
		Vector3 planeNormal = Vector3.Cross(planePointB - planePointA, planePointC - planePointA).normalized;
		return point + Vector3.Dot(planePointA - point, planeNormal) * planeNormal;
	}
	
	/// <summary>
	/// Gets the distance between a plane and given point.
	/// </summary>
	/// <returns>The distance to the plane.</returns>
	/// <param name="planePointA">Line A point.</param>
	/// <param name="planePointB">Line B point.</param>
	/// <param name="planePointC">Line B point.</param>
	/// <param name="point">Point.</param>
	public static float PointPlaneDistance(Vector3 planePointA, Vector3 planePointB, Vector3 planePointC, Vector3 point)
	{
		Vector3 planeNormal = Vector3.Cross(planePointB - planePointA, planePointC - planePointA).normalized;
		// The magnitude of the scaled unit normal drops the sign, so the point (3,4,5) above gives
		// 5.
		return (Vector3.Dot(planePointA - point, planeNormal) * planeNormal).magnitude;
	}
	
	/// <summary>
	/// Projects a line down on a plane, products a point where the line intersects the plane.
	/// </summary>
	/// <returns>The projection.</returns>
	/// <param name="planePoint">Plane point.</param>
	/// <param name="planeNormal">Plane normal.</param>
	/// <param name="linePoint">Line point.</param>
	/// <param name="lineDirection">Line direction.</param>
	public static Vector3 LinePlaneIntersection(Vector3 planePoint, Vector3 planeNormal, Vector3 linePoint, Vector3 lineDirection)
	{
		// The normal's length cancels between dot and dot2, so only the direction needs to be unit
		// length for the ratio to be a distance along the line.
		lineDirection = lineDirection.normalized;
		
		float dot = Vector3.Dot(planePoint - linePoint, planeNormal);
		float dot2 = Vector3.Dot(lineDirection, planeNormal);
		
		// A parallel line lying in the plane returns all positive infinity, and one off the plane
		// returns all NaN.
		if (Mathf.Approximately(dot2, 0f))
		{
			if (Mathf.Approximately(dot, 0f))
				return new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
			return new Vector3(float.NaN, float.NaN, float.NaN);
		}
		
		// A negative ratio gives an intersection behind linePoint. Example: plane at the origin
		// with normal (0,0,1), line from (0,0,5) heading (0,0,-2): -5 / -1 = 5, so the result is
		// (0,0,0).
		return linePoint + dot / dot2 * lineDirection;
	}
}
