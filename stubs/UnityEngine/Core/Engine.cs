// Stand-in-only (no engine type): the engine's player loop - live objects, frame phases, destruction, level loads.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal enum Phase
		{
			Idle,
			Start,
			Fixed,
			Update,
			LateUpdate,
			GUI,
			EndOfFrame,
		}

		struct PendingDestroy
		{
			public Object obj;
			public float time;
		}

		static readonly List<GameObject> s_game_objects = new List<GameObject>();
		static readonly List<WeakReference<Object>> s_assets = new List<WeakReference<Object>>();
		static int s_assets_prune_at = 1024;
		static readonly List<PendingDestroy> s_pending_destroy = new List<PendingDestroy>();
		static bool s_quit;
		static bool s_quit_handled;
		internal static Phase s_phase = Phase.Idle;
		internal static int s_fixed_steps;

		// Every Debug.Log* line and logged exception, in order.
		public static readonly List<string> Log = new List<string>();

		public static bool IsQuitRequested { get { return s_quit; } }

		internal static void RequestQuit()
		{
			s_quit = true;
		}

		// ---- the player loop ----

		// Destroys every object and clears the engine's and the plug-in stand-ins' state (settings stay as they are).
		public static void Reset()
		{
			foreach (GameObject go in s_game_objects.ToArray())
			{
				if (!go.m_destroyed && go.m_transform.m_parent == null)
				{
					DestroyNow(go);
				}
			}
			s_game_objects.Clear();
			s_assets.Clear();
			s_pending_destroy.Clear();
			Coroutine.Reset();
			Invoker.Reset();
			s_quit = false;
			s_quit_handled = false;
			s_phase = Phase.Idle;
			s_fixed_steps = 0;
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Resources.Reset();
			ComponentsState.Reset();
			NGUIState.Reset();
			Unibill.Unibiller.Reset();
			Application.Reset();
			PlayerPrefs.Reload();
			Log.Clear();
		}

		// One frame: Start, the fixed steps, Update, Invoke calls and coroutines, LateUpdate, OnGUI,
		// end-of-frame coroutines, then the destroys and the level load that were asked for.
		public static void Step()
		{
			Time.BeginFrame();
			Input.BeginFrame();

			s_phase = Phase.Start;
			ForEachActive(c => EnsureStarted(c));

			s_phase = Phase.Fixed;
			int steps = Time.FixedStepsDue();
			for (int i = 0; i < steps; i++)
			{
				Time.BeginFixedStep();
				ForEachActive(c =>
				{
					if (EnsureStarted(c))
					{
						SendFrameMessage(c, Messages.FixedUpdate);
					}
				});
				s_fixed_steps++;
				Coroutine.RunPhase(Phase.Fixed);
				Time.EndFixedStep();
			}

			s_phase = Phase.Update;
			ForEachActive(c =>
			{
				if (EnsureStarted(c))
				{
					SendFrameMessage(c, Messages.Update);
				}
			});
			Invoker.Run();
			Coroutine.RunPhase(Phase.Update);

			s_phase = Phase.LateUpdate;
			ForEachActive(c =>
			{
				if (c.m_started)
				{
					SendFrameMessage(c, Messages.LateUpdate);
				}
			});

			s_phase = Phase.GUI;
			ForEachActive(c =>
			{
				if (c.m_started)
				{
					SendFrameMessage(c, Messages.OnGUI);
				}
			});

			s_phase = Phase.EndOfFrame;
			Coroutine.RunPhase(Phase.EndOfFrame);

			ProcessDestroys();
			if (Application.TakePendingLoad())
			{
				ProcessDestroys();
			}
			s_game_objects.RemoveAll(g => g.m_destroyed);
			s_phase = Phase.Idle;

			if (s_quit && !s_quit_handled)
			{
				s_quit_handled = true;
				PlayerPrefs.Save();
			}
		}

		// Runs frames until Application.Quit() or the limit; returns the number of frames run.
		public static int Run(int maxFrames)
		{
			int frames = 0;
			while (frames < maxFrames && !s_quit)
			{
				Step();
				frames++;
			}
			return frames;
		}

		// Calls f for each component of each active object (a Behaviour only while enabled);
		// objects made during the pass wait for the next one.
		static void ForEachActive(Action<Component> f)
		{
			int count = s_game_objects.Count;
			for (int i = 0; i < count && i < s_game_objects.Count; i++)
			{
				GameObject go = s_game_objects[i];
				if (go.m_destroyed || !go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.m_components.ToArray())
				{
					if (c.m_destroyed || c.m_game_object != go || !IsEnabled(c))
					{
						continue;
					}
					if (!go.activeInHierarchy)
					{
						break;
					}
					f(c);
				}
			}
		}

		static bool IsEnabled(Component c)
		{
			Behaviour b = c as Behaviour;
			return b == null || b.m_enabled;
		}

		// Start runs once, before the component's first FixedUpdate or Update.
		static bool EnsureStarted(Component c)
		{
			if (!c.m_started && c.m_awoken)
			{
				c.m_started = true;
				SendFrameMessage(c, Messages.Start);
			}
			return c.m_started && !c.m_destroyed;
		}

		internal static void SendFrameMessage(Component c, int message)
		{
			MethodInfo m = Messages.Frame(c.GetType(), message);
			if (m != null)
			{
				Messages.Call(c, m, null);
			}
		}

		static void SendFrameMessage(Component c, int message, object arg)
		{
			MethodInfo m = Messages.Frame(c.GetType(), message);
			if (m != null)
			{
				Messages.Call(c, m, new object[] { arg });
			}
		}

		// ---- objects ----

		// Stand-in-only: a GameObject that is not in the scene, like a prefab asset: it gets no
		// messages, Find and FindObjectsOfType do not see it, a level load keeps it, and its
		// components are not awoken; Instantiate makes scene copies of it. Build every object of
		// the prefab's tree with this call (then parent them and add components as usual).
		public static GameObject NewPrefab(string name)
		{
			return new GameObject(name, false);
		}

		internal static void RegisterGameObject(GameObject go)
		{
			go.m_registered = true;
			s_game_objects.Add(go);
		}

		internal static bool IsRegistered(GameObject go)
		{
			return go.m_registered;
		}

		internal static void RegisterAsset(Object obj)
		{
			if (s_assets.Count >= s_assets_prune_at)
			{
				s_assets.RemoveAll(w => { Object o; return !w.TryGetTarget(out o) || o.m_destroyed; });
				s_assets_prune_at = Math.Max(1024, s_assets.Count * 2);
			}
			s_assets.Add(new WeakReference<Object>(obj));
		}

		internal static IEnumerable<GameObject> LiveGameObjects()
		{
			for (int i = 0; i < s_game_objects.Count; i++)
			{
				if (!s_game_objects[i].m_destroyed)
				{
					yield return s_game_objects[i];
				}
			}
		}

		internal static Object[] FindObjects(Type type, bool include_inactive)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in LiveGameObjects())
			{
				if (!include_inactive && !go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					list.Add(go);
				}
				foreach (Component c in go.m_components)
				{
					if (!c.m_destroyed && type.IsInstanceOfType(c))
					{
						list.Add(c);
					}
				}
			}
			if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
			{
				foreach (WeakReference<Object> w in s_assets)
				{
					Object o;
					if (w.TryGetTarget(out o) && !o.m_destroyed && type.IsInstanceOfType(o))
					{
						list.Add(o);
					}
				}
			}
			Type element = typeof(Object).IsAssignableFrom(type) ? type : typeof(Object);
			Array a = Array.CreateInstance(element, list.Count);
			for (int i = 0; i < list.Count; i++)
			{
				a.SetValue(list[i], i);
			}
			return (Object[])a;
		}

		// ---- activation ----

		// Makes a change that may switch objects of the subtree on or off, then sends Awake/OnEnable
		// to what became active and OnDisable to what became inactive (whose coroutines stop).
		internal static void ChangeActivation(GameObject root, Action change)
		{
			List<GameObject> subtree = root.m_transform.Subtree();
			bool[] before = new bool[subtree.Count];
			for (int i = 0; i < subtree.Count; i++)
			{
				before[i] = subtree[i].activeInHierarchy;
			}
			change();
			if (!root.m_registered)
			{
				return;
			}
			for (int i = 0; i < subtree.Count; i++)
			{
				GameObject go = subtree[i];
				bool after = go.activeInHierarchy;
				if (go.m_destroyed || after == before[i])
				{
					continue;
				}
				if (after)
				{
					Activate(go);
				}
				else
				{
					Deactivate(go);
				}
			}
		}

		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				if (go.m_destroyed || !go.activeInHierarchy)
				{
					return;
				}
				if (!c.m_destroyed && c.m_game_object == go)
				{
					AwakeAndEnable(c);
				}
			}
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				if (c.m_destroyed)
				{
					continue;
				}
				if (c.m_enable_sent)
				{
					c.m_enable_sent = false;
					SendFrameMessage(c, Messages.OnDisable);
				}
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					Coroutine.Stop(mb, r => true);
				}
			}
		}

		// Awake once (even for a disabled Behaviour), then OnEnable if enabled and not sent yet.
		internal static void AwakeAndEnable(Component c)
		{
			if (!c.m_awoken)
			{
				c.m_awoken = true;
				SendFrameMessage(c, Messages.Awake);
			}
			if (!c.m_destroyed && !c.m_enable_sent && IsEnabled(c) && c.m_game_object.activeInHierarchy)
			{
				c.m_enable_sent = true;
				SendFrameMessage(c, Messages.OnEnable);
			}
		}

		// ---- destruction ----

		internal static void QueueDestroy(Object obj, float delay)
		{
			PendingDestroy p;
			p.obj = obj;
			p.time = Time.time + Math.Max(0f, delay);
			s_pending_destroy.Add(p);
		}

		static void ProcessDestroys()
		{
			for (int round = 0; round < 100; round++)
			{
				List<Object> due = new List<Object>();
				float now = Time.time;
				for (int i = s_pending_destroy.Count - 1; i >= 0; i--)
				{
					if (s_pending_destroy[i].obj.m_destroyed)
					{
						s_pending_destroy.RemoveAt(i);
					}
					else if (s_pending_destroy[i].time <= now)
					{
						due.Insert(0, s_pending_destroy[i].obj);
						s_pending_destroy.RemoveAt(i);
					}
				}
				if (due.Count == 0)
				{
					return;
				}
				foreach (Object o in due)
				{
					if (!o.m_destroyed)
					{
						DestroyNow(o);
					}
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null)
			{
				DestroyGameObject(go);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				if (c is Transform && c.m_game_object != null)
				{
					Debug.LogError("Can't destroy Transform component of '" + c.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
					return;
				}
				DestroyComponent(c);
				if (c.m_game_object != null)
				{
					c.m_game_object.m_components.Remove(c);
				}
				return;
			}
			obj.m_destroyed = true;
		}

		// OnDisable (if OnEnable was sent) and OnDestroy (if it was ever awake).
		static void DestroyComponent(Component c)
		{
			if (c.m_destroyed)
			{
				return;
			}
			if (c.m_enable_sent)
			{
				c.m_enable_sent = false;
				SendFrameMessage(c, Messages.OnDisable);
			}
			if (c.m_awoken)
			{
				SendFrameMessage(c, Messages.OnDestroy);
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				Coroutine.Stop(mb, r => true);
				Invoker.Cancel(mb, null);
			}
			c.m_destroyed = true;
		}

		static void DestroyGameObject(GameObject root)
		{
			List<GameObject> subtree = root.m_transform.Subtree();
			foreach (GameObject go in subtree)
			{
				foreach (Component c in go.m_components.ToArray())
				{
					DestroyComponent(c);
				}
			}
			Transform parent = root.m_transform.m_parent;
			if (parent != null)
			{
				parent.m_children.Remove(root.m_transform);
				root.m_transform.m_parent = null;
			}
			foreach (GameObject go in subtree)
			{
				go.m_destroyed = true;
				foreach (Component c in go.m_components)
				{
					c.m_destroyed = true;
				}
			}
		}

		// ---- level loads ----

		// A non-additive load destroys every root object of which no part was kept by DontDestroyOnLoad.
		internal static void DestroySceneObjects()
		{
			foreach (GameObject go in s_game_objects.ToArray())
			{
				if (!go.m_destroyed && go.m_transform.m_parent == null && !IsKept(go))
				{
					DestroyNow(go);
				}
			}
		}

		static bool IsKept(GameObject root)
		{
			foreach (GameObject go in root.m_transform.Subtree())
			{
				if (go.m_dont_destroy_on_load)
				{
					return true;
				}
			}
			return false;
		}

		internal static void SendLevelWasLoaded(int level)
		{
			ForEachActive(c => SendFrameMessage(c, Messages.OnLevelWasLoaded, level));
		}
	}
}
