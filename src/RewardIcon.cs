using System;
using UnityEngine;

/// <summary>
/// The icon GuiEvents shows for one reward type.
/// </summary>
[Serializable]
public class RewardIcon
{
	public RewardType reward_type;
	public Texture icon;
}
