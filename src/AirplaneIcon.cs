using System;
using UnityEngine;

/// <summary>
/// The icon GuiEvents shows for one plane.
/// </summary>
[Serializable]
public class AirplaneIcon
{
	public PlayerPlaneType airplane_type;
	public Texture icon;
}
