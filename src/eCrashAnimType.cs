using System;

/// <summary>
/// Which way a plane's crash animation turns.
/// </summary>
[Serializable]
public enum eCrashAnimType
{
	CAT_LEFT,
	CAT_RIGHT
}
