// Stands in for Unity's Rigidbody: velocity and forces integrated by Physics.Simulate, MovePosition/MoveRotation applied at the next step.
namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1 }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic, useGravity = true;
		public float maxAngularVelocity = 7;
		Vector3 dv, dw;
		Vector3? movePos;
		Quaternion? moveRot;

		public void MovePosition(Vector3 position) { movePos = position; }
		public void MoveRotation(Quaternion rotation) { moveRot = rotation; }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			// There is no mass: Force and Impulse change velocity as on a body of mass 1, where
			// Unity divides them by the Rigidbody's mass.
			if (!isKinematic) dv += mode == ForceMode.Impulse ? force : force * Time.fixedDeltaTime;
		}

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			// Likewise, torque ignores Unity's inertia tensor.
			if (!isKinematic) dw += mode == ForceMode.Impulse ? torque : torque * Time.fixedDeltaTime;
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - transform.position, force), mode);
		}

		// Linear falloff to zero at radius (radius 0: full force everywhere).
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 d = transform.position - explosionPosition;
			float m = d.magnitude;
			if (explosionRadius > 0 && m > explosionRadius) return;
			AddForce(d.normalized * (explosionForce * (explosionRadius > 0 ? 1 - m / explosionRadius : 1)));
		}

		internal void Step(float dt)
		{
			Transform t = transform;
			if (!isKinematic)
			{
				if (useGravity) velocity += Physics.gravity * dt;
				velocity += dv;
				angularVelocity = (angularVelocity + dw) * Mathf.Max(0, 1 - dt * 0.05f);
				if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
				if (moveRot == null && angularVelocity != Vector3.zero)
					t.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity.normalized) * t.rotation;
				if (movePos == null) t.position += velocity * dt;
			}
			dv = dw = Vector3.zero;
			if (moveRot != null) t.rotation = moveRot.Value;
			if (movePos != null) t.position = movePos.Value;
			movePos = null;
			moveRot = null;
		}
	}
}
