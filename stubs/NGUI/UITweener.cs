// Stand-in for NGUI's UITweener (UI plug-in; not rebuilt): moves a value from `from` to `to` over `duration` seconds in the frame loop.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong
	}

	// The tween whose onFinished callbacks are running.
	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	const float k_pi = (float)System.Math.PI;

	bool m_tween_started;
	float m_start_time;
	float m_factor;
	// +1: playing forward, -1: playing in reverse.
	float m_direction = 1f;

	protected virtual void Update()
	{
		// Real time, so a paused game (timeScale 0) does not stop it.
		float delta = RealTime.deltaTime;
		float time = RealTime.time;
		if (!m_tween_started)
		{
			m_tween_started = true;
			m_start_time = time + delay;
		}
		if (time < m_start_time)
		{
			return;
		}
		m_factor += (duration > 0f ? delta / duration : 1000f) * m_direction;
		if (style == Style.Loop)
		{
			if (m_factor > 1f || m_factor < 0f)
			{
				m_factor -= Mathf.Floor(m_factor);
			}
		}
		else if (style == Style.PingPong)
		{
			if (m_factor > 1f)
			{
				m_factor = 1f - (m_factor - Mathf.Floor(m_factor));
				m_direction = -m_direction;
			}
			else if (m_factor < 0f)
			{
				m_factor = -m_factor;
				m_factor -= Mathf.Floor(m_factor);
				m_direction = -m_direction;
			}
		}
		if (style == Style.Once && (m_direction > 0f ? m_factor >= 1f : m_factor <= 0f))
		{
			m_factor = Mathf.Clamp01(m_factor);
			Sample(m_factor, true);
			enabled = false;
			UITweener before = current;
			current = this;
			try
			{
				EventDelegate.Execute(onFinished);
			}
			finally
			{
				current = before;
			}
		}
		else
		{
			Sample(m_factor, false);
		}
	}

	public void Sample(float factor, bool isFinished)
	{
		float t = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseIn:
				t = 1f - Mathf.Sin(0.5f * k_pi * (1f - t));
				break;
			case Method.EaseOut:
				t = Mathf.Sin(0.5f * k_pi * t);
				break;
			case Method.EaseInOut:
				t = t - Mathf.Sin(t * 2f * k_pi) / (2f * k_pi);
				break;
		}
		OnUpdate(t, isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	// Starts playing towards `to` (forward) or back towards `from`, from where the tween is.
	public void Play(bool forward)
	{
		m_direction = forward ? 1f : -1f;
		enabled = true;
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	// Back to the start of the current direction (the delay counts again).
	public void ResetToBeginning()
	{
		m_tween_started = false;
		m_factor = m_direction < 0f ? 1f : 0f;
		Sample(m_factor, false);
	}
}
