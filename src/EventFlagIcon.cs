using System;
using UnityEngine;

/// <summary>
/// The icon GuiEvents shows for one event flag.
/// </summary>
[Serializable]
public class EventFlagIcon
{
	public EventFlag event_flag;
	public Texture icon;
}
