using System;

/// <summary>
/// The local axis that a rotator turns about.
/// </summary>
[Serializable]
public enum RotationAxis
{
	Front,
	Right,
	Up
}
