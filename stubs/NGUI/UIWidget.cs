// Stand-in for NGUI's UIWidget (UI plug-in; not rebuilt): colour, alpha and size of a drawn element (nothing is drawn).
using UnityEngine;

public class UIWidget : UIRect
{
	[SerializeField]
	Color m_color = Color.white;
	public int width = 100;
	public int height = 100;

	public Color color
	{
		get
		{
			return m_color;
		}
		set
		{
			m_color = value;
		}
	}

	public override float alpha
	{
		get
		{
			return m_color.a;
		}
		set
		{
			m_color.a = value;
		}
	}
}
