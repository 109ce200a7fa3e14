// Stand-in for UnityEngine.Collider, BoxCollider, SphereCollider, CapsuleCollider, MeshCollider, WheelCollider and Collision (engine not rebuilt; shapes answer ray and bounds queries, nothing collides).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		// The rigidbody on this object or the nearest parent that has one.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t; t = t.parent)
				{
					Rigidbody body = t.GetComponent(typeof(Rigidbody)) as Rigidbody;
					if (body)
						return body;
				}
				return null;
			}
		}

		// The world-space box around the shape.
		public Bounds bounds
		{
			get { return Renderer.TransformBounds(transform.localToWorldMatrix, LocalBounds()); }
		}

		internal virtual Bounds LocalBounds()
		{
			return new Bounds(Vector3.zero, Vector3.one);
		}

		void FixedUpdate()
		{
			Physics.StepTriggers();
		}

		// Like the engine, a ray that starts inside the shape does not hit it.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float t;
			Vector3 normal;
			if (!enabled || !Intersect(ray, out t, out normal) || t > distance)
				return false;
			hitInfo = new RaycastHit(this, ray.GetPoint(t), normal, t);
			return true;
		}

		// The ray against the local box under the transform: a slab test in local space, so a
		// turned box is tested as it stands.
		internal virtual bool Intersect(Ray ray, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Matrix4x4 m = transform.worldToLocalMatrix;
			Vector3 o = m.MultiplyPoint(ray.origin);
			Vector3 d = m.MultiplyVector(ray.direction);
			Bounds box = LocalBounds();
			Vector3 lo = box.min, hi = box.max;
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				float oi = Axis(o, i), di = Axis(d, i), loi = Axis(lo, i), hii = Axis(hi, i);
				if (Mathf.Abs(di) < 1e-12f)
				{
					if (oi < loi || oi > hii)
						return false;
					continue;
				}
				float t1 = (loi - oi) / di;
				float t2 = (hii - oi) / di;
				if (t1 > t2)
				{
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
				}
				if (t1 > enter)
				{
					enter = t1;
					axis = i;
				}
				exit = Mathf.Min(exit, t2);
			}
			if (axis < 0 || enter > exit || enter < 0f)
				return false;
			// The face normal, taken back to world space by the transpose of the world-to-local matrix.
			float s = Axis(d, axis) > 0f ? -1f : 1f;
			Vector3 n = new Vector3(axis == 0 ? s : 0f, axis == 1 ? s : 0f, axis == 2 ? s : 0f);
			normal = new Vector3(m.m00 * n.x + m.m10 * n.y + m.m20 * n.z, m.m01 * n.x + m.m11 * n.y + m.m21 * n.z, m.m02 * n.x + m.m12 * n.y + m.m22 * n.z).normalized;
			distance = enter;
			return true;
		}

		internal static float Axis(Vector3 v, int i)
		{
			return i == 0 ? v.x : i == 1 ? v.y : v.z;
		}

		internal static float MaxScale(Matrix4x4 m)
		{
			Vector3 x = m.MultiplyVector(Vector3.right), y = m.MultiplyVector(Vector3.up), z = m.MultiplyVector(Vector3.forward);
			return Mathf.Max(x.magnitude, Mathf.Max(y.magnitude, z.magnitude));
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override Bounds LocalBounds()
		{
			return new Bounds(center, size);
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		internal override Bounds LocalBounds()
		{
			return new Bounds(center, Vector3.one * (2f * radius));
		}

		// The sphere keeps its shape under the largest scale axis, as in the engine.
		internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Matrix4x4 m = transform.localToWorldMatrix;
			Vector3 c = m.MultiplyPoint(center);
			float r = radius * MaxScale(m);
			Vector3 oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction);
			float q = oc.sqrMagnitude - r * r;
			if (q <= 0f)
				return false;
			float disc = b * b - q;
			if (disc < 0f || b > 0f)
				return false;
			distance = -b - Mathf.Sqrt(disc);
			normal = (ray.GetPoint(distance) - c).normalized;
			return true;
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		// 0, 1, 2 = the local x, y, z axis.
		public int direction { get; set; } = 1;

		internal override Bounds LocalBounds()
		{
			float d = 2f * radius, h = Mathf.Max(height, d);
			return new Bounds(center, new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d));
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }

		internal override Bounds LocalBounds()
		{
			return sharedMesh ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
		}
	}

	public class WheelCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float motorTorque { get; set; }

		internal override Bounds LocalBounds()
		{
			return new Bounds(center, Vector3.one * (2f * radius));
		}
	}

	public class Collision
	{
	}
}
