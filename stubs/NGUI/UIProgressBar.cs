// Stand-in for NGUI's UIProgressBar (UI plug-in; not rebuilt): a 0..1 value shown by a foreground widget.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;

	public UIWidget foregroundWidget;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField]
	float m_value = 1f;

	public float value
	{
		get
		{
			return m_value;
		}
		set
		{
			float clamped = Mathf.Clamp01(value);
			if (m_value == clamped)
			{
				return;
			}
			m_value = clamped;
			if (enabled && gameObject.activeInHierarchy && current == null)
			{
				current = this;
				try
				{
					EventDelegate.Execute(onChange);
				}
				finally
				{
					current = null;
				}
			}
		}
	}

	// The alpha of the bar's widget.
	public float alpha
	{
		get
		{
			return foregroundWidget != null ? foregroundWidget.alpha : 1f;
		}
		set
		{
			if (foregroundWidget != null)
			{
				foregroundWidget.alpha = value;
			}
		}
	}
}
