// Stand-in for UnityEngine.Application (engine not rebuilt): levels, quitting and the host's plain values.
using System;

namespace UnityEngine
{
	public sealed class Application
	{
		sealed class PendingLoad
		{
			public int index;
			public string name;
			public bool additive;
			public AsyncOperation operation;
		}

		static PendingLoad s_pending;
		static string s_loaded_level_name = "";

		Application()
		{
		}

		internal static void Reset()
		{
			s_pending = null;
			s_loaded_level_name = "";
			targetFrameRate = -1;
		}

		// ---- levels: a load takes effect at the end of the current frame ----

		public static string loadedLevelName { get { return s_loaded_level_name; } }
		public static bool isLoadingLevel { get { return s_pending != null; } }
		public static int levelCount { get { return SceneRegistry.Count; } }

		public static bool CanStreamedLevelBeLoaded(string levelName)
		{
			return SceneRegistry.IndexOf(levelName) >= 0;
		}

		public static void LoadLevel(int index)
		{
			Ask(index, SceneRegistry.NameOf(index), false);
		}

		public static void LoadLevel(string name)
		{
			Ask(SceneRegistry.IndexOf(name), name, false);
		}

		public static void LoadLevelAdditive(string name)
		{
			Ask(SceneRegistry.IndexOf(name), name, true);
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			return Ask(SceneRegistry.IndexOf(levelName), levelName, false);
		}

		// A later request in the same frame replaces an earlier one.
		static AsyncOperation Ask(int index, string name, bool additive)
		{
			PendingLoad p = new PendingLoad();
			p.index = index;
			p.name = name ?? "";
			p.additive = additive;
			p.operation = new AsyncOperation();
			s_pending = p;
			return p.operation;
		}

		// End of frame: destroy what is not kept (not for additive), build the scene, then send
		// OnLevelWasLoaded(index) to the surviving and the new objects.
		internal static bool TakePendingLoad()
		{
			PendingLoad p = s_pending;
			if (p == null)
			{
				return false;
			}
			s_pending = null;
			if (!p.additive)
			{
				Engine.DestroySceneObjects();
				s_loaded_level_name = p.name;
				Time.OnLevelLoaded();
			}
			Action build = SceneRegistry.BuilderOf(p.index);
			Debug.Log("Loading level " + p.index + " '" + p.name + "'" + (p.additive ? " (additive)" : ""));
			if (build == null)
			{
				Debug.Log("Level '" + p.name + "' (" + p.index + ") is not registered: loaded as an empty scene");
			}
			else
			{
				try
				{
					build();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			p.operation.m_done = true;
			Engine.SendLevelWasLoaded(p.index);
			return true;
		}

		// ---- quitting ----

		// Ends the frame loop after the current frame.
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.RequestQuit();
		}

		// ---- plain values ----

		public static RuntimePlatform platform { get { return StandInSettings.Platform; } }

		// Fixed: the host's package name is never the one a licence check wants.
		public static string bundleIdentifier { get { return "com.example.standin"; } }

		public static string version { get { return StandInSettings.Version; } }
		public static SystemLanguage systemLanguage { get { return StandInSettings.Language; } }
		public static NetworkReachability internetReachability { get { return StandInSettings.Reachability; } }

		public static int targetFrameRate { get; set; } = -1;

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
		}
	}
}
