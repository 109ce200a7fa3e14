// Stand-in helper (not an engine type): frame time for the maths defaults until UnityEngine.Time exists.
namespace UnityEngine
{
	// TODO(h-math): remove once h-core's Time is merged; the callers then read Time.deltaTime.
	internal static class MathTime
	{
		internal static float deltaTime { get { return 1f / 30f; } }
	}
}
