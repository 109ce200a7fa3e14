using System;
using UnityEngine;

/// <summary>
/// The icon GuiEvents shows for one event goal (enemy type).
/// </summary>
[Serializable]
public class EventIcon
{
	public eEnemyType enemy_type;
	public Texture icon;
}
