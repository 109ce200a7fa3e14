/*
 * Selects the music fade direction: FadeIn is 0 and FadeOut is 1.
 */
using System;

[Serializable]
public enum MusicFadeType
{
    FadeIn,
    FadeOut
}
