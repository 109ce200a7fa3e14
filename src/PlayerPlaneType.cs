using System;

/// <summary>
/// The player's planes, in BillingItemType's plane order. Event and game data records name them,
/// and saved keys use the names. PPT_NONE (0) is the default.
/// </summary>
[Serializable]
public enum PlayerPlaneType
{
	PPT_NONE,
	PPT_CORSAIR,
	PPT_P38,
	PPT_P40_TIGER_SHARK,
	PPT_SPITFIRE,
	PPT_YAK
}
