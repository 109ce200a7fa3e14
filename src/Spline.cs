using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A path through this object's child transforms, taken in name order ("00", "01", ...). The curve
/// passes through every point (Catmull-Rom) and is looked up by the distance travelled along it.
/// The samples are kept in this object's local space, so moving the spline object (an attack moved
/// to the camera, for example) moves the whole path with it.
/// </summary>
[Serializable]
public class Spline : MonoBehaviour
{
	public int segment_samples = 12;

	private Transform m_transform;
	private Vector3[] m_points;
	private Vector3[] m_samples;
	private float[] m_sample_dist;
	private int[] m_point_sample_ix;
	private float m_length;

	public virtual void Awake()
	{
		Init();
	}

	/// <summary>
	/// Reads the child points again. Called on first use when Awake has not run yet (a spline on an
	/// inactive object).
	/// </summary>
	public virtual void Init()
	{
		m_transform = transform;
		List<Transform> children = new List<Transform>();
		foreach (Transform child in m_transform)
			children.Add(child);
		Transform[] sorted = children.ToArray();
		Array.Sort(sorted, new NameComparer2());

		if (sorted.Length == 0)
		{
			m_points = new Vector3[] { Vector3.zero };
		}
		else
		{
			m_points = new Vector3[sorted.Length];
			for (int i = 0; i < sorted.Length; i++)
				m_points[i] = m_transform.InverseTransformPoint(sorted[i].position);
		}
		BuildSamples();
	}

	private void BuildSamples()
	{
		int n = m_points.Length;
		int seg_cnt = (n < 2) ? 0 : n - 1;
		int steps = Mathf.Max(1, segment_samples);
		m_samples = new Vector3[seg_cnt * steps + 1];
		m_sample_dist = new float[m_samples.Length];
		m_point_sample_ix = new int[n];
		m_samples[0] = m_points[0];
		int s = 1;
		for (int seg = 0; seg < seg_cnt; seg++)
		{
			m_point_sample_ix[seg] = s - 1;
			Vector3 p0 = GetControlPoint(seg - 1);
			Vector3 p1 = GetControlPoint(seg);
			Vector3 p2 = GetControlPoint(seg + 1);
			Vector3 p3 = GetControlPoint(seg + 2);
			for (int k = 1; k <= steps; k++)
			{
				m_samples[s] = CatmullRom(p0, p1, p2, p3, (float)k / steps);
				m_sample_dist[s] = m_sample_dist[s - 1] + Vector3.Distance(m_samples[s - 1], m_samples[s]);
				s++;
			}
		}
		// The last point sits on the last sample.
		if (n > 1)
			m_point_sample_ix[n - 1] = m_samples.Length - 1;
		m_length = m_sample_dist[m_samples.Length - 1];
	}

	private Vector3 GetControlPoint(int _ix)
	{
		int n = m_points.Length;
		// The ends are extended in a straight line, so the curve leaves the end points along
		// the last chord.
		if (_ix < 0)
			return m_points[0] * 2.0f - m_points[1];
		if (_ix >= n)
			return m_points[n - 1] * 2.0f - m_points[n - 2];
		return m_points[_ix];
	}

	private static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
	{
		float t2 = t * t;
		float t3 = t2 * t;
		return 0.5f * ((2.0f * p1) + (p2 - p0) * t + (2.0f * p0 - 5.0f * p1 + 4.0f * p2 - p3) * t2 + (3.0f * p1 - p0 - 3.0f * p2 + p3) * t3);
	}

	private void CheckInit()
	{
		if (m_samples == null)
			Init();
	}

	public virtual float GetLength()
	{
		CheckInit();
		return m_length;
	}

	/// <summary>
	/// Distance along the path at which control point _ix lies (clamped to the points there are).
	/// </summary>
	public virtual float GetPointDistance(int _ix)
	{
		CheckInit();
		_ix = Mathf.Clamp(_ix, 0, m_points.Length - 1);
		return m_sample_dist[m_point_sample_ix[_ix]];
	}

	/// <summary>
	/// Clamps the distance to the path.
	/// </summary>
	public virtual float WrapDistance(float _dist)
	{
		CheckInit();
		if (m_length <= 0)
			return 0;
		return Mathf.Clamp(_dist, 0, m_length);
	}

	private Vector3 GetLocalPosition(float _dist)
	{
		_dist = WrapDistance(_dist);
		int hi = 1;
		while (hi < m_samples.Length - 1 && m_sample_dist[hi] < _dist)
			hi++;
		if (m_samples.Length == 1)
			return m_samples[0];
		float seg_len = m_sample_dist[hi] - m_sample_dist[hi - 1];
		float t = seg_len > 0 ? (_dist - m_sample_dist[hi - 1]) / seg_len : 0;
		return Vector3.Lerp(m_samples[hi - 1], m_samples[hi], t);
	}

	public virtual Vector3 GetPosition(float _dist)
	{
		CheckInit();
		return m_transform.TransformPoint(GetLocalPosition(_dist));
	}

	/// <summary>
	/// Unit direction of travel at the distance; forward of the spline object on a path without
	/// length.
	/// </summary>
	public virtual Vector3 GetDirection(float _dist)
	{
		CheckInit();
		if (m_length <= 0)
			return m_transform.forward;
		float step = Mathf.Min(1.0f, m_length * 0.01f);
		Vector3 a, b;
		if (_dist + step > m_length)
		{
			a = GetLocalPosition(m_length - step);
			b = GetLocalPosition(m_length);
		}
		else
		{
			a = GetLocalPosition(_dist);
			b = GetLocalPosition(_dist + step);
		}
		Vector3 dir = m_transform.TransformDirection(b - a);
		return dir.sqrMagnitude > 0 ? dir.normalized : m_transform.forward;
	}

	public virtual bool IsEnd(float _dist)
	{
		CheckInit();
		return _dist >= m_length;
	}
}
