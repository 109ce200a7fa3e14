using System;
using UnityEngine;

/// <summary>
/// One score multiplier goal of the goals page (GuiGoals collects them).
/// </summary>
[Serializable]
public class GuiScoreMpGoalItem : MonoBehaviour
{
}
