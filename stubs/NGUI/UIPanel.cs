// Stand-in for NGUI's UIPanel (UI plug-in; not rebuilt): a group of widgets with a common alpha.
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField]
	float m_alpha = 1f;

	public override float alpha
	{
		get
		{
			return m_alpha;
		}
		set
		{
			m_alpha = Mathf.Clamp01(value);
		}
	}
}
