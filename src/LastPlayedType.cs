/*
 * Records the last played mode: arcade, survival or event, with arcade at 0.
 */
using System;

[Serializable]
public enum LastPlayedType
{
    LPT_ARCADE,
    LPT_SURVIVAL,
    LPT_EVENT
}
