using System;

/// <summary>
/// Alignment of a shadowed label (globals.ShadowTextSmall).
/// </summary>
[Serializable]
public enum eTextAlign
{
	TA_CENTER,
	TA_RIGHT
}
