// Stand-in helper (not an engine type): puts the engine-wide settings of the components back to their start values, for Engine.Reset.
namespace UnityEngine
{
	internal static class ComponentsState
	{
		internal static void Reset()
		{
			AudioListener.volume = 1f;
			Physics.ResetState();
			Gizmos.color = new Color(1f, 1f, 1f, 1f);
			Gizmos.matrix = Matrix4x4.identity;
			GUI.ResetState();
			Shader.ResetState();
			RenderTexture.ResetState();
			QualitySettings.ResetState();
		}
	}
}
