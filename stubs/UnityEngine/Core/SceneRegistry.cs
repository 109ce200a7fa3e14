// Stand-in-only (no engine type): what each scene name holds; the start and the tests fill it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class SceneRegistry
	{
		static readonly List<string> s_names = new List<string>();
		static readonly List<Action> s_builders = new List<Action>();

		// The scene index is the order of registration; registering a name again replaces its builder.
		public static void Register(string sceneName, Action build)
		{
			int ix = s_names.IndexOf(sceneName);
			if (ix >= 0)
			{
				s_builders[ix] = build;
				return;
			}
			s_names.Add(sceneName);
			s_builders.Add(build);
		}

		public static void Clear()
		{
			s_names.Clear();
			s_builders.Clear();
		}

		internal static int Count { get { return s_names.Count; } }

		internal static int IndexOf(string sceneName)
		{
			return s_names.IndexOf(sceneName);
		}

		internal static string NameOf(int index)
		{
			return index >= 0 && index < s_names.Count ? s_names[index] : null;
		}

		internal static Action BuilderOf(int index)
		{
			return index >= 0 && index < s_builders.Count ? s_builders[index] : null;
		}
	}
}
