// Stand-in for UnityEngine.Light and Projector (engine not rebuilt; they keep their settings, nothing is lit or projected).
namespace UnityEngine
{
	public sealed class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
	}

	public sealed class Projector : Behaviour
	{
		public Material material { get; set; }
	}
}
