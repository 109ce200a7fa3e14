// Stand-in for UnityEngine.QualitySettings and SystemInfo (engine not rebuilt; the quality level is kept, the system values are this machine's or what the stand-in supports).
using System;

namespace UnityEngine
{
	public static class QualitySettings
	{
		static int s_level = (int)QualityLevel.Simple;

		internal static void ResetState()
		{
			s_level = (int)QualityLevel.Simple;
		}

		// The engine's default quality levels.
		public static string[] names
		{
			get { return Enum.GetNames(typeof(QualityLevel)); }
		}

		public static QualityLevel currentLevel
		{
			get { return (QualityLevel)s_level; }
			set { s_level = (int)value; }
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
		{
			s_level = Mathf.Clamp(index, 0, names.Length - 1);
		}
	}

	public static class SystemInfo
	{
		// Render textures and image effects are kept as objects and never drawn, so they are supported.
		public static bool supportsImageEffects { get { return true; } }
		public static bool supportsRenderTextures { get { return true; } }

		public static bool SupportsRenderTextureFormat(RenderTextureFormat format)
		{
			return true;
		}

		// What the engine reports when it runs without a graphics device, as this stand-in does.
		public static string graphicsDeviceVersion
		{
			get { return "NULL 1.0 [1.0]"; }
		}

		// In megabytes, of the machine the program runs on.
		public static int systemMemorySize
		{
			get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
		}
	}
}
