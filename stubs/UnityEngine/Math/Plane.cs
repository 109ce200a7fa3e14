// Stand-in for UnityEngine.Plane (engine maths, not rebuilt).
using System;

namespace UnityEngine
{
	// Points p with Dot(normal, p) + distance == 0.
	public struct Plane
	{
		Vector3 m_normal;
		float m_distance;

		public Vector3 normal { get { return m_normal; } set { m_normal = value; } }
		public float distance { get { return m_distance; } set { m_distance = value; } }

		public void SetNormalAndPosition(Vector3 inNormal, Vector3 inPoint)
		{
			m_normal = inNormal.normalized;
			m_distance = -Vector3.Dot(m_normal, inPoint);
		}

		// enter: distance along the ray to the plane; false when parallel or the plane is behind the ray
		// (enter is then negative, or 0 when parallel).
		public bool Raycast(Ray ray, out float enter)
		{
			float along = Vector3.Dot(ray.direction, m_normal);
			float toPlane = -Vector3.Dot(ray.origin, m_normal) - m_distance;
			if (Math.Abs(along) < 1e-6f)
			{
				enter = 0f;
				return false;
			}
			enter = toPlane / along;
			return enter > 0f;
		}
	}
}
