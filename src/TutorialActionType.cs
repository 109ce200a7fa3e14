using System;

/// <summary>
/// A tutorial step. GuiHud.tutorial_gos is indexed by the value; TA_NONE (0) has no entry. The
/// steps follow player_controller's switch, then the two that start no step.
/// </summary>
[Serializable]
public enum TutorialActionType
{
	TA_NONE,
	TA_FINGER_MOVE,
	TA_DROP_BOMB,
	TA_TAIL_GUNNER,
	TA_SUPER_CANON,
	TA_ACTIVATE_FULL_GAME,
	TA_AMMO_FULL,
	TA_GAME_OVER
}
