// Stand-in for UnityEngine.LayerMask (engine maths, not rebuilt).
namespace UnityEngine
{
	// A bit per layer; converts to and from int.
	public struct LayerMask
	{
		int m_mask;

		public int value { get { return m_mask; } set { m_mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_mask; }

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask = new LayerMask();
			mask.m_mask = intVal;
			return mask;
		}
	}
}
