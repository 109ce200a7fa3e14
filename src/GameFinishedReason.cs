/*
 * Records why a game ended; GFR_NONE at 0 is the unset value.
 */
using System;

[Serializable]
public enum GameFinishedReason
{
    GFR_NONE,
    GFR_ARCADE_VICTORY,
    GFR_GAME_OVER,
    GFR_EXIT,
    GFR_TUTORIAL,
    GFR_DEMO_END,
    GFR_SURVIVAL_VICTORY
}
