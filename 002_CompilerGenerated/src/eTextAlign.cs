using System;

/// <summary>
/// Alignment of a shadowed label (globals.ShadowTextSmall); the overload without one aligns left.
/// </summary>
[Serializable]
public enum eTextAlign
{
	TA_CENTER,
	TA_RIGHT
}
