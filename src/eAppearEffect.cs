using System;

/// <summary>
/// How a spawned enemy appears. destroyable.PlayEnterEffect has a case only for AE_ALPHA_FADE; any
/// other value, such as the 0 of an unset field, shows no effect.
/// </summary>
[Serializable]
public enum eAppearEffect
{
	AE_ALPHA_FADE = 1
}
