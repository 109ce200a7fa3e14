using System;

/// <summary>
/// Whether a shot-down plane falls to the ground. FFT_AUTO (0) is the default, where only every
/// n-th plane falls.
/// </summary>
[Serializable]
public enum eFallFrequencyType
{
	FFT_AUTO,
	FFT_ALWAYS,
	FFT_NEVER
}
