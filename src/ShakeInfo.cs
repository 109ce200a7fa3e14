using System;

/// <summary>
/// A camera shake that EventCameraShake passes to camera_movement.StartCameraShake.
/// </summary>
[Serializable]
public class ShakeInfo
{
	// Seconds the shake lasts.
	public float length;
	// Largest offset of the camera, in world units.
	public float amplitude;
	// Shakes per second.
	public float frequency;
}
