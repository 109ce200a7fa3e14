// Stand-in for the engine's script messaging (not rebuilt): finds message methods by reflection, public or not, and calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		internal enum Scope
		{
			Self,
			Children,
			Parents,
		}

		// The messages that the frame loop sends (OnLevelWasLoaded takes the level index).
		internal const int Awake = 0;
		internal const int Start = 1;
		internal const int Update = 2;
		internal const int LateUpdate = 3;
		internal const int FixedUpdate = 4;
		internal const int OnGUI = 5;
		internal const int OnEnable = 6;
		internal const int OnDisable = 7;
		internal const int OnDestroy = 8;
		internal const int OnLevelWasLoaded = 9;
		static readonly string[] s_frame_names = { "Awake", "Start", "Update", "LateUpdate", "FixedUpdate", "OnGUI", "OnEnable", "OnDisable", "OnDestroy", "OnLevelWasLoaded" };

		const BindingFlags k_flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly Dictionary<Type, MethodInfo[]> s_frame = new Dictionary<Type, MethodInfo[]>();
		static readonly Dictionary<(Type, string), List<MethodInfo>> s_named = new Dictionary<(Type, string), List<MethodInfo>>();

		// The engine's own base classes hold no messages.
		static bool IsEngineBase(Type t)
		{
			return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
		}

		// Methods of that name with no or one parameter, most derived first.
		internal static List<MethodInfo> Named(Type type, string name)
		{
			List<MethodInfo> list;
			if (s_named.TryGetValue((type, name), out list))
			{
				return list;
			}
			list = new List<MethodInfo>();
			for (Type t = type; !IsEngineBase(t); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(k_flags))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
					{
						list.Add(m);
					}
				}
			}
			s_named[(type, name)] = list;
			return list;
		}

		internal static MethodInfo Frame(Type type, int message)
		{
			MethodInfo[] table;
			if (!s_frame.TryGetValue(type, out table))
			{
				table = new MethodInfo[s_frame_names.Length];
				for (int i = 0; i < table.Length; i++)
				{
					int wanted = i == OnLevelWasLoaded ? 1 : 0;
					foreach (MethodInfo m in Named(type, s_frame_names[i]))
					{
						if (m.GetParameters().Length == wanted)
						{
							table[i] = m;
							break;
						}
					}
				}
				s_frame[type] = table;
			}
			return table[message];
		}

		// Picks the method that takes the value (or none), and the argument list for it.
		internal static MethodInfo Pick(Type type, string name, object value, bool has_value, out object[] args)
		{
			args = null;
			List<MethodInfo> list = Named(type, name);
			if (list.Count == 0)
			{
				return null;
			}
			if (has_value)
			{
				foreach (MethodInfo m in list)
				{
					ParameterInfo[] ps = m.GetParameters();
					object converted;
					if (ps.Length == 1 && TryConvert(value, ps[0].ParameterType, out converted))
					{
						args = new object[] { converted };
						return m;
					}
				}
			}
			foreach (MethodInfo m in list)
			{
				if (m.GetParameters().Length == 0)
				{
					args = null;
					return m;
				}
			}
			if (!has_value)
			{
				foreach (MethodInfo m in list)
				{
					Type pt = m.GetParameters()[0].ParameterType;
					args = new object[] { pt.IsValueType ? Activator.CreateInstance(pt) : null };
					return m;
				}
			}
			Debug.LogError("Failed to call function " + name + " of class " + type.Name + ": the parameter does not match " + (value == null ? "null" : value.GetType().Name));
			return null;
		}

		static bool TryConvert(object value, Type target, out object converted)
		{
			converted = value;
			if (value == null)
			{
				return !target.IsValueType;
			}
			if (target.IsInstanceOfType(value))
			{
				return true;
			}
			try
			{
				if (target.IsEnum && (value is int || value is Enum))
				{
					converted = Enum.ToObject(target, value);
					return true;
				}
				if (target.IsPrimitive && value is IConvertible && value.GetType().IsPrimitive)
				{
					converted = Convert.ChangeType(value, target);
					return true;
				}
			}
			catch (Exception)
			{
			}
			return false;
		}

		// Calls a message; an exception is logged and the caller goes on. A method returning an
		// IEnumerator runs as a coroutine of its MonoBehaviour.
		internal static void Call(Component target, MethodInfo method, object[] args)
		{
			object result;
			try
			{
				result = method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return;
			}
			IEnumerator routine = result as IEnumerator;
			MonoBehaviour mb = target as MonoBehaviour;
			if (routine != null && mb != null)
			{
				mb.StartCoroutine(routine);
			}
		}

		internal static void Send(GameObject go, string name, object value, bool has_value, SendMessageOptions options, Scope scope)
		{
			if (go == null || string.IsNullOrEmpty(name))
			{
				return;
			}
			List<GameObject> targets;
			if (scope == Scope.Children)
			{
				targets = go.m_transform.Subtree();
			}
			else
			{
				targets = new List<GameObject>();
				for (Transform t = go.m_transform; t != null; t = t.m_parent)
				{
					targets.Add(t.m_game_object);
					if (scope == Scope.Self)
					{
						break;
					}
				}
			}
			bool received = false;
			foreach (GameObject target in targets)
			{
				if (target.m_destroyed || !target.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in target.m_components.ToArray())
				{
					if (c.m_destroyed || c.m_game_object != target)
					{
						continue;
					}
					object[] args;
					MethodInfo m = Pick(c.GetType(), name, value, has_value, out args);
					if (m != null)
					{
						received = true;
						Call(c, m, args);
					}
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + name + " has no receiver!");
			}
		}
	}
}
