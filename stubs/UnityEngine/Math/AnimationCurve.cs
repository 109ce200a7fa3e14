// Stand-in for UnityEngine.AnimationCurve (engine maths, not rebuilt).
using System;

namespace UnityEngine
{
	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] m_keys;

		public AnimationCurve()
		{
			m_keys = new Keyframe[0];
		}

		// A copy, sorted by time.
		public Keyframe[] keys
		{
			get { return (Keyframe[])m_keys.Clone(); }
			set
			{
				m_keys = value != null ? (Keyframe[])value.Clone() : new Keyframe[0];
				Array.Sort(m_keys, (a, b) => a.time.CompareTo(b.time));
			}
		}

		// Cubic Hermite between the two keys around time, using their tangents;
		// before the first key and after the last the end values hold.
		public float Evaluate(float time)
		{
			int n = m_keys.Length;
			if (n == 0)
			{
				return 0f;
			}
			if (n == 1 || time <= m_keys[0].time)
			{
				return m_keys[0].value;
			}
			if (time >= m_keys[n - 1].time)
			{
				return m_keys[n - 1].value;
			}
			int i = 0;
			while (time >= m_keys[i + 1].time)
			{
				i++;
			}
			Keyframe k0 = m_keys[i];
			Keyframe k1 = m_keys[i + 1];
			float dt = k1.time - k0.time;
			if (dt <= 0f || float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
			{
				// Stepped segment.
				return k0.value;
			}
			float s = (time - k0.time) / dt;
			float s2 = s * s;
			float s3 = s2 * s;
			float h00 = 2f * s3 - 3f * s2 + 1f;
			float h10 = s3 - 2f * s2 + s;
			float h01 = -2f * s3 + 3f * s2;
			float h11 = s3 - s2;
			return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
		}

		// Straight line between the two points.
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float tangent = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
			AnimationCurve curve = new AnimationCurve();
			curve.keys = new Keyframe[] { new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f) };
			return curve;
		}

		// Flat tangents at both ends: slow start and slow end.
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			AnimationCurve curve = new AnimationCurve();
			curve.keys = new Keyframe[] { new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f) };
			return curve;
		}
	}
}
