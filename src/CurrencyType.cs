/*
 * Lists currency kinds; CT_COUNT is 11, the number of members before it, counting CT_NONE.
 */
using System;

[Serializable]
public enum CurrencyType
{
    CT_NONE,
    CT_COINS,
    CT_GEMS,
    CT_XP,
    CT_SCORE_MP,
    CT_ENERGY,
    CT_ENERGY_MAX,
    CT_EVENT_POINTS,
    CT_RMB,
    CT_MISSION_GOAL,
    CT_VIDEO_AD,
    CT_COUNT
}
