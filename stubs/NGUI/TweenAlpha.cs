// Stand-in for NGUI's TweenAlpha (UI plug-in; not rebuilt): tweens the alpha of the widget or panel on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIRect m_rect;

	UIRect target
	{
		get
		{
			if (m_rect == null)
			{
				m_rect = GetComponent<UIRect>();
				if (m_rect == null)
				{
					m_rect = GetComponentInChildren<UIRect>();
				}
			}
			return m_rect;
		}
	}

	public float value
	{
		get
		{
			return target != null ? target.alpha : 1f;
		}
		set
		{
			if (target != null)
			{
				target.alpha = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.Lerp(from, to, factor);
	}
}
