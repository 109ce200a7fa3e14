using System;

/// <summary>
/// A hint text, given to Localization by name. TEXT_NONE (0) shows nothing.
/// </summary>
[Serializable]
public enum TextID
{
	TEXT_NONE
}
