// Stand-in for CodeStage.AntiCheat.ObscuredTypes.ObscuredInt (anti-cheat plug-in; not rebuilt): an int kept in memory.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>
	/// Keeps the int unencrypted in one field, unlike the plug-in, which holds it encrypted; every
	/// member, Inc and Dec included, uses that field.
	/// </summary>
	[Serializable]
	public struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>
	{
		int m_value;

		ObscuredInt(int value)
		{
			m_value = value;
		}

		public int ToInt()
		{
			return m_value;
		}

		public void Inc()
		{
			m_value++;
		}

		public void Dec()
		{
			m_value--;
		}

		public static implicit operator ObscuredInt(int value)
		{
			return new ObscuredInt(value);
		}

		public static implicit operator int(ObscuredInt value)
		{
			return value.m_value;
		}

		public static bool operator ==(ObscuredInt a, ObscuredInt b)
		{
			return a.m_value == b.m_value;
		}

		public static bool operator !=(ObscuredInt a, ObscuredInt b)
		{
			return a.m_value != b.m_value;
		}

		public bool Equals(ObscuredInt other)
		{
			return m_value == other.m_value;
		}

		public override bool Equals(object obj)
		{
			return obj is ObscuredInt && Equals((ObscuredInt)obj);
		}

		public override int GetHashCode()
		{
			return m_value.GetHashCode();
		}

		public int CompareTo(ObscuredInt other)
		{
			return m_value.CompareTo(other.m_value);
		}

		public override string ToString()
		{
			return m_value.ToString();
		}
	}
}
