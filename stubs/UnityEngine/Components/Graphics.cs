// Stand-in for UnityEngine.Graphics, Gizmos and StaticBatchingUtility (engine not rebuilt; nothing is drawn or batched).
namespace UnityEngine
{
	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest)
		{
		}

		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
		{
		}

		public static void Blit(Texture source, Material mat, int pass = -1)
		{
		}

		// Sets RenderTexture.active to the colour buffer's texture, as the engine does.
		public static void SetRenderTarget(RenderBuffer colorBuffer, RenderBuffer depthBuffer)
		{
			RenderTexture.active = colorBuffer.m_texture;
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}
	}

	public static class StaticBatchingUtility
	{
		// Batching only changes how meshes are drawn: the objects stay as they are.
		public static void Combine(GameObject[] gos, GameObject staticBatchRoot)
		{
		}
	}
}
