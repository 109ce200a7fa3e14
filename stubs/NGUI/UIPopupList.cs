// Stand-in for NGUI's UIPopupList (UI plug-in; not rebuilt): a drop-down list keeping its items and chosen value.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	// The list whose onChange callbacks are running.
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField]
	string m_selected;

	public string value
	{
		get
		{
			return m_selected;
		}
		set
		{
			if (m_selected == value)
			{
				return;
			}
			m_selected = value;
			UIPopupList before = current;
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = before;
			}
		}
	}

	// With nothing chosen the first item is.
	protected virtual void Start()
	{
		if (string.IsNullOrEmpty(m_selected) && items.Count > 0)
		{
			value = items[0];
		}
	}
}
