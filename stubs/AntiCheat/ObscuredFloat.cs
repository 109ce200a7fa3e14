// Stand-in for CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat (anti-cheat plug-in; not rebuilt): a float kept in memory.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>
	/// Keeps the float unencrypted in one field, unlike the plug-in, which holds it encrypted;
	/// every member uses that field.
	/// </summary>
	[Serializable]
	public struct ObscuredFloat : IEquatable<ObscuredFloat>, IComparable<ObscuredFloat>
	{
		float m_value;

		ObscuredFloat(float value)
		{
			m_value = value;
		}

		public float ToFloat()
		{
			return m_value;
		}

		public static implicit operator ObscuredFloat(float value)
		{
			return new ObscuredFloat(value);
		}

		public static implicit operator float(ObscuredFloat value)
		{
			return value.m_value;
		}

		public static bool operator ==(ObscuredFloat a, ObscuredFloat b)
		{
			return a.m_value == b.m_value;
		}

		public static bool operator !=(ObscuredFloat a, ObscuredFloat b)
		{
			return a.m_value != b.m_value;
		}

		public bool Equals(ObscuredFloat other)
		{
			return m_value == other.m_value;
		}

		public override bool Equals(object obj)
		{
			return obj is ObscuredFloat && Equals((ObscuredFloat)obj);
		}

		public override int GetHashCode()
		{
			return m_value.GetHashCode();
		}

		public int CompareTo(ObscuredFloat other)
		{
			return m_value.CompareTo(other.m_value);
		}

		public override string ToString()
		{
			return m_value.ToString();
		}
	}
}
