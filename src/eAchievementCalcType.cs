using System;

/// <summary>
/// How progress is counted, in the order Achievement checks them. AC_NORMAL (0) is the default.
/// </summary>
[Serializable]
public enum eAchievementCalcType
{
	AC_NORMAL,
	AC_PERCENTAGE,
	AC_MAX,
	AC_LEVEL_COMPLETED
}
