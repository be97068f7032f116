/*
 * Static helpers for clamping angles, finding the angle between two points, computing launch
 * velocities that reach a target under gravity, and damping rotations.
 */
using UnityEngine;

public static class MathUtil
{
	public static float ClampAngle(float angle, float min, float max)
	{
		// Each side wraps only one full turn, so -400 becomes -40 but -800 becomes -440 before the
		// clamp.
		if (angle < -360F)
		{
			angle += 360F;
		}
	
		if (angle > 360F)
		{
			angle -= 360F;
		}
	
		return Mathf.Clamp(angle, min, max);
	}
	
	public static float AngleBetweenPoints(Vector2 p1, Vector2 p2)
	{
		// Atan2 gives -180..180 degrees for the direction from p2 to p1, and adding 180 flips it
		// to the direction from p1 to p2 in 0..360.
		return Mathf.Atan2(p1.y - p2.y, p1.x - p2.x) * 180 / Mathf.PI + 180;
	}

	public static Vector3 CalculateBestThrowForceForSpeed(Vector3 from, Vector3 target, float speed)
	{
		Vector3 toTarget = target - from;
		Vector3 toTargetXZ = toTarget;
		toTargetXZ.y = 0;
		
		// speed acts as the flight time t, so the vertical velocity is dy/t + g·t/2; a rise of 2
		// over t = 1 with g 9.81 gives about 6.9.
		float y = toTarget.y / speed + 0.5f*Physics.gravity.magnitude*speed;
		// The horizontal speed is the flat distance divided by the same flight time.
		float xz = toTargetXZ.magnitude / speed;

		Vector3 velocity = toTargetXZ.normalized;
		velocity *= xz;
		velocity.y = y;
		return velocity;
	}

	public static Vector3 CalculateBestThrowForceForAngle(Vector3 from, Vector3 target, float angle)
	{
		Vector3 toTarget = target - from;

		float y = toTarget.y;
		
		toTarget.y = 0;
		float xz = toTarget.magnitude;

		float deg = angle * Mathf.Deg2Rad;
		
		// This is computed from the flat distance before it is lengthened, so the normalized
		// vector points up at the launch angle.
		toTarget.y = xz * Mathf.Tan(deg);
		xz += y / Mathf.Tan(deg);
		
		// The flat-ground range formula v² = d·g/sin(2θ): at 45°, 10 units on level ground and g
		// 9.81, v is about 9.9.
		float v2 = (xz * Physics.gravity.magnitude) / Mathf.Sin(2*deg);
		
		float v = Mathf.Sqrt(v2);
		
		return v * toTarget.normalized;
	}

	public static Quaternion SmoothRotation(Quaternion from, Quaternion to,ref Vector3 smoothVelocity, ref Vector3 upVelocity, float t)
	{
		Vector3 fcen = (from*Vector3.forward);
		Vector3 fup = (from*Vector3.up);
		Vector3 tcen = (to*Vector3.forward);
		Vector3 tup = (to*Vector3.up);

		float ax = Mathf.SmoothDampAngle(fcen.x, tcen.x, ref smoothVelocity.x, t);
		float ay = Mathf.SmoothDampAngle(fcen.y, tcen.y, ref smoothVelocity.y, t);
		float az = Mathf.SmoothDampAngle(fcen.z, tcen.z, ref smoothVelocity.z, t);
		
		float ux = Mathf.SmoothDampAngle(fup.x, tup.x, ref upVelocity.x, t);
		float uy = Mathf.SmoothDampAngle(fup.y, tup.y, ref upVelocity.y, t);
		float uz = Mathf.SmoothDampAngle(fup.z, tup.z, ref upVelocity.z, t);

		// The forward and up axes are damped component by component, then rebuilt into a rotation.
		return Quaternion.LookRotation(new Vector3(ax, ay, az), new Vector3(ux, uy, uz));
	}
}
