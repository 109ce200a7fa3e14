using System;

/// <summary>
/// A quality preset, saved by number in the "s_settings_quality" pref. The Android levels run up
/// from 1, and QualityManager falls back one level at a time.
/// </summary>
[Serializable]
public enum QualityPlatform
{
	iPhone4,
	Android_1,
	Android_2,
	Android_3,
	Android_4,
	Android_5,
	PC_Mac
}
