// Stand-in for NGUI's UILabel (UI plug-in; not rebuilt): a text widget.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField]
	string m_text = string.Empty;

	public string text
	{
		get
		{
			return m_text;
		}
		set
		{
			m_text = value ?? string.Empty;
		}
	}
}
