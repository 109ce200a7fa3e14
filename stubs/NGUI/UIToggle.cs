// Stand-in for NGUI's UIToggle (UI plug-in; not rebuilt): a checkbox / radio button keeping its value.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;
	internal static readonly List<UIToggle> s_list = new List<UIToggle>();

	// Toggles sharing a non-zero group act as radio buttons: one on at a time.
	public int group;
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool m_is_active;
	bool m_toggle_started;

	// Before the toggle has started the value only sets its starting state.
	public bool value
	{
		get
		{
			return m_toggle_started ? m_is_active : startsActive;
		}
		set
		{
			if (!m_toggle_started)
			{
				startsActive = value;
			}
			else if (group == 0 || value || !m_is_active)
			{
				Set(value, true);
			}
		}
	}

	// The game's own addition: switch this toggle on (sent as a message too).
	public void OnToggleSetTrue()
	{
		value = true;
	}

	protected virtual void OnEnable()
	{
		s_list.Add(this);
	}

	protected virtual void OnDisable()
	{
		s_list.Remove(this);
	}

	protected virtual void Start()
	{
		if (!m_toggle_started)
		{
			m_toggle_started = true;
			m_is_active = !startsActive;
			Set(startsActive, false);
		}
	}

	protected virtual void OnClick()
	{
		if (enabled)
		{
			value = !value;
		}
	}

	void Set(bool state, bool notify)
	{
		if (m_is_active == state)
		{
			return;
		}
		if (state && group != 0)
		{
			foreach (UIToggle other in s_list.ToArray())
			{
				if (other != this && other.group == group && other.m_is_active)
				{
					other.Set(false, true);
				}
			}
		}
		m_is_active = state;
		if (notify && current == null)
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
