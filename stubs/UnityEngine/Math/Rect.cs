// Stand-in for UnityEngine.Rect (engine maths, not rebuilt).
using System.Globalization;

namespace UnityEngine
{
	public struct Rect
	{
		float m_x;
		float m_y;
		float m_width;
		float m_height;

		public Rect(float x, float y, float width, float height)
		{
			m_x = x;
			m_y = y;
			m_width = width;
			m_height = height;
		}

		public float x { get { return m_x; } set { m_x = value; } }
		public float y { get { return m_y; } set { m_y = value; } }
		public float width { get { return m_width; } set { m_width = value; } }
		public float height { get { return m_height; } set { m_height = value; } }

		// Setting an edge keeps the opposite edge where it is.
		public float xMin
		{
			get { return m_x; }
			set
			{
				float oldMax = xMax;
				m_x = value;
				m_width = oldMax - m_x;
			}
		}

		public float yMin
		{
			get { return m_y; }
			set
			{
				float oldMax = yMax;
				m_y = value;
				m_height = oldMax - m_y;
			}
		}

		public float xMax
		{
			get { return m_x + m_width; }
			set { m_width = value - m_x; }
		}

		public float yMax
		{
			get { return m_y + m_height; }
			set { m_height = value - m_y; }
		}

		public override string ToString()
		{
			CultureInfo c = CultureInfo.InvariantCulture;
			return "(x:" + m_x.ToString("F2", c) + ", y:" + m_y.ToString("F2", c) + ", width:" + m_width.ToString("F2", c) + ", height:" + m_height.ToString("F2", c) + ")";
		}
	}
}
