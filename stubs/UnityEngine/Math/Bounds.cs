// Stand-in for UnityEngine.Bounds (engine maths, not rebuilt).
namespace UnityEngine
{
	// Axis-aligned box.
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
		public Vector3 min { get { return m_center - m_extents; } }
		public Vector3 max { get { return m_center + m_extents; } }

		// Squared distance from point to the box (0 inside).
		public float SqrDistance(Vector3 point)
		{
			Vector3 lo = min;
			Vector3 hi = max;
			Vector3 closest = new Vector3(Mathf.Clamp(point.x, lo.x, hi.x), Mathf.Clamp(point.y, lo.y, hi.y), Mathf.Clamp(point.z, lo.z, hi.z));
			return (closest - point).sqrMagnitude;
		}
	}
}
