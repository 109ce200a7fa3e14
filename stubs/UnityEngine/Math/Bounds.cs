// Stand-in for UnityEngine.Bounds (engine maths, not rebuilt).
using System;

namespace UnityEngine
{
	// Axis-aligned box. IntersectRay/SqrDistance/Encapsulate are here for the Physics and Renderer stand-ins.
	public struct Bounds
	{
		Vector3 m_center;
		Vector3 m_extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_center = center;
			m_extents = size * 0.5f;
		}

		public Vector3 center { get { return m_center; } set { m_center = value; } }
		public Vector3 size { get { return m_extents * 2f; } set { m_extents = value * 0.5f; } }
		public Vector3 extents { get { return m_extents; } set { m_extents = value; } }
		public Vector3 min { get { return m_center - m_extents; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return m_center + m_extents; } set { SetMinMax(min, value); } }

		void SetMinMax(Vector3 min, Vector3 max)
		{
			m_extents = (max - min) * 0.5f;
			m_center = min + m_extents;
		}

		public void Encapsulate(Vector3 point)
		{
			Vector3 lo = min;
			Vector3 hi = max;
			SetMinMax(
				new Vector3(Math.Min(lo.x, point.x), Math.Min(lo.y, point.y), Math.Min(lo.z, point.z)),
				new Vector3(Math.Max(hi.x, point.x), Math.Max(hi.y, point.y), Math.Max(hi.z, point.z)));
		}

		// Point of the box nearest to point (point itself when inside).
		Vector3 ClosestPoint(Vector3 point)
		{
			Vector3 lo = min;
			Vector3 hi = max;
			return new Vector3(Mathf.Clamp(point.x, lo.x, hi.x), Mathf.Clamp(point.y, lo.y, hi.y), Mathf.Clamp(point.z, lo.z, hi.z));
		}

		public float SqrDistance(Vector3 point)
		{
			return (ClosestPoint(point) - point).sqrMagnitude;
		}

		// Slab test; distance is along the ray (0 when the origin is inside).
		public bool IntersectRay(Ray ray, out float distance)
		{
			Vector3 lo = min;
			Vector3 hi = max;
			float tMin = 0f;
			float tMax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float o = Axis(ray.origin, i);
				float d = Axis(ray.direction, i);
				float l = Axis(lo, i);
				float h = Axis(hi, i);
				if (Math.Abs(d) < 1e-12f)
				{
					if (o < l || o > h)
					{
						distance = 0f;
						return false;
					}
					continue;
				}
				float t1 = (l - o) / d;
				float t2 = (h - o) / d;
				if (t1 > t2)
				{
					float t = t1;
					t1 = t2;
					t2 = t;
				}
				tMin = Math.Max(tMin, t1);
				tMax = Math.Min(tMax, t2);
				if (tMin > tMax)
				{
					distance = 0f;
					return false;
				}
			}
			distance = tMin;
			return true;
		}

		static float Axis(Vector3 v, int i)
		{
			return i == 0 ? v.x : (i == 1 ? v.y : v.z);
		}
	}
}
