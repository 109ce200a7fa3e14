// Stand-in for UnityEngine.Rigidbody, ConstantForce and Joint (engine not rebuilt; a body moves by its velocity and gravity in the fixed step, nothing collides).
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public float maxAngularVelocity { get; set; } = 7f;
		public RigidbodyInterpolation interpolation { get; set; }

		// The engine applies forces in the next fixed step; here the velocity changes at once by
		// what one fixed step of that force gives. Mass stands in for the inertia tensor.
		static Vector3 VelocityChange(Vector3 force, ForceMode mode, float mass)
		{
			switch (mode)
			{
				case ForceMode.Force: return force * (Time.fixedDeltaTime / mass);
				case ForceMode.Acceleration: return force * Time.fixedDeltaTime;
				case ForceMode.Impulse: return force / mass;
				default: return force;
			}
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (!isKinematic)
				velocity += VelocityChange(force, mode, mass);
		}

		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			AddForce(transform.TransformDirection(force), mode);
		}

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			if (!isKinematic)
				angularVelocity = Vector3.ClampMagnitude(angularVelocity + VelocityChange(torque, mode, mass), maxAngularVelocity);
		}

		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			AddTorque(transform.TransformDirection(torque), mode);
		}

		// Pushes away from the explosion (its centre moved down by upwardsModifier), falling off
		// linearly to nothing at radius; a radius of 0 applies the full force at any distance.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 position = transform.position;
			float dist = Vector3.Distance(position, explosionPosition);
			if (explosionRadius > 0f && dist > explosionRadius)
				return;
			Vector3 dir = position - (explosionPosition - new Vector3(0f, upwardsModifier, 0f));
			float scale = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			AddForce(dir.normalized * (explosionForce * scale), mode);
		}

		void FixedUpdate()
		{
			if (isKinematic)
				return;
			float dt = Time.fixedDeltaTime;
			if (useGravity)
				velocity += Physics.gravity * dt;
			velocity *= Mathf.Clamp01(1f - drag * dt);
			angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
			transform.position += velocity * dt;
			float angle = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
			if (angle > 0f)
				transform.rotation = Quaternion.AngleAxis(angle, angularVelocity.normalized) * transform.rotation;
		}
	}

	// Adds its forces to the object's rigidbody every fixed step.
	public class ConstantForce : Behaviour
	{
		public Vector3 force { get; set; }
		public Vector3 relativeForce { get; set; }
		public Vector3 torque { get; set; }
		public Vector3 relativeTorque { get; set; }

		void FixedUpdate()
		{
			Rigidbody body = GetComponent(typeof(Rigidbody)) as Rigidbody;
			if (!body)
				return;
			body.AddForce(force);
			body.AddRelativeForce(relativeForce);
			body.AddTorque(torque);
			body.AddRelativeTorque(relativeTorque);
		}
	}

	public class Joint : Component
	{
		bool m_broken;

		public float breakForce { get; set; } = float.PositiveInfinity;
		public float breakTorque { get; set; } = float.PositiveInfinity;

		// No forces are measured, so only a break limit of zero breaks the joint (any load
		// exceeds it): the object hears OnJointBreak and the joint is removed, as in the engine.
		void FixedUpdate()
		{
			if (m_broken || breakForce > 0f && breakTorque > 0f)
				return;
			m_broken = true;
			SendMessage("OnJointBreak", breakForce, SendMessageOptions.DontRequireReceiver);
			Destroy(this);
		}
	}
}
