// Stand-in for the engine's MonoBehaviour.Invoke/InvokeRepeating timers (not rebuilt).
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Invoker
	{
		sealed class Entry
		{
			public MonoBehaviour owner;
			public string name;
			public float due;
			public float rate;
			public bool cancelled;
		}

		static readonly List<Entry> s_entries = new List<Entry>();

		internal static void Add(MonoBehaviour owner, string name, float time, float rate)
		{
			Entry e = new Entry();
			e.owner = owner;
			e.name = name;
			e.due = Time.time + time;
			e.rate = rate;
			s_entries.Add(e);
		}

		internal static void Cancel(MonoBehaviour owner, string name)
		{
			foreach (Entry e in s_entries)
			{
				if (e.owner == (object)owner && (name == null || e.name == name))
				{
					e.cancelled = true;
				}
			}
			s_entries.RemoveAll(e => e.cancelled);
		}

		internal static bool IsInvoking(MonoBehaviour owner, string name)
		{
			return s_entries.Exists(e => e.owner == (object)owner && e.name == name && !e.cancelled);
		}

		internal static void Reset()
		{
			s_entries.Clear();
		}

		// Calls what is due in scaled time, at most once an entry a frame.
		internal static void Run()
		{
			float now = Time.time;
			foreach (Entry e in s_entries.ToArray())
			{
				if (e.cancelled || e.due > now)
				{
					continue;
				}
				if (!e.owner)
				{
					e.cancelled = true;
					continue;
				}
				if (e.rate > 0f)
				{
					e.due += e.rate;
				}
				else
				{
					e.cancelled = true;
				}
				MethodInfo m = null;
				foreach (MethodInfo candidate in Messages.Named(e.owner.GetType(), e.name))
				{
					if (candidate.GetParameters().Length == 0)
					{
						m = candidate;
						break;
					}
				}
				if (m == null)
				{
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.");
					continue;
				}
				Messages.Call(e.owner, m, null);
			}
			s_entries.RemoveAll(e => e.cancelled);
		}
	}
}
