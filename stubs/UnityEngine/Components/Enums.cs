// Stand-in for the UnityEngine enums TextureFormat, RenderTextureFormat, FilterMode, TextureWrapMode, WrapMode, AnimationBlendMode, AudioRolloffMode, RigidbodyInterpolation, ForceMode, CameraClearFlags, ScaleMode, TextAnchor, QualityLevel (engine not rebuilt).
namespace UnityEngine
{
	/// <summary>
	/// These enums keep Unity's numbers for the members they have, but hold only a few of Unity's
	/// members; WrapMode, for one, has no Once.
	/// </summary>
	public enum TextureFormat
	{
		RGB24 = 3,
		ARGB32 = 5
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		RGB565 = 4,
		Default = 7
	}

	public enum FilterMode
	{
		Point = 0,
		Bilinear = 1
	}

	public enum TextureWrapMode
	{
		Repeat = 0,
		Clamp = 1
	}

	public enum WrapMode
	{
		Default = 0,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum AnimationBlendMode
	{
		Blend = 0,
		Additive = 1
	}

	public enum AudioRolloffMode
	{
		Logarithmic = 0,
		Linear = 1
	}

	public enum RigidbodyInterpolation
	{
		None = 0,
		Interpolate = 1
	}

	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3
	}

	public enum ScaleMode
	{
		StretchToFill = 0,
		ScaleAndCrop = 1
	}

	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2
	}

	public enum QualityLevel
	{
		Fastest = 0,
		Fast = 1,
		Simple = 2,
		Good = 3,
		Beautiful = 4,
		Fantastic = 5
	}
}
