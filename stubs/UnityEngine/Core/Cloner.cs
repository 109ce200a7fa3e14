// Stand-in for the engine's Object.Instantiate (not rebuilt): copies an object tree and its serialised fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	// What is copied follows the engine's serialisation: for script classes (the game's, and the
	// plug-in stand-ins') the public and [SerializeField] fields that are not [NonSerialized] and are
	// of a serialisable type (numbers, strings, enums, structs, object references, arrays and List<T>
	// of these, [Serializable] classes, copied deep); other fields keep what the copy's constructor
	// gave them. For the engine stand-in's own UnityEngine classes every field is copied (it stands
	// for the engine's native state). References to objects inside the copied tree point at their
	// copies; others stay.
	internal static class Cloner
	{
		const BindingFlags k_fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		const int k_max_depth = 10;

		static readonly Assembly s_engine = typeof(Object).Assembly;

		sealed class Context
		{
			public readonly Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			public readonly Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);

			public Object Map(Object o)
			{
				Object copy;
				return !ReferenceEquals(o, null) && map.TryGetValue(o, out copy) ? copy : o;
			}
		}

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject go = original as GameObject;
			Component component = original as Component;
			Context ctx = new Context();
			if (go == null && component == null)
			{
				Object copy = original.CloneShallow();
				CopyFields(original, copy, ctx, 0);
				copy.name = original.name + "(Clone)";
				copy.OnInstantiated(original, ctx.Map);
				return copy;
			}
			GameObject src_root = go ?? component.m_game_object;
			GameObject root = CopyTree(src_root, null, ctx);
			root.name = src_root.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in ctx.map)
			{
				Component src = pair.Key as Component;
				if (src != null && !(src is Transform))
				{
					CopyFields(src, pair.Value, ctx, 0);
				}
			}
			foreach (KeyValuePair<Object, Object> pair in ctx.map)
			{
				pair.Value.OnInstantiated(pair.Key, ctx.Map);
			}
			root.m_transform.localPosition = position ?? src_root.m_transform.position;
			root.m_transform.localRotation = rotation ?? src_root.m_transform.rotation;
			List<GameObject> subtree = root.m_transform.Subtree();
			foreach (GameObject g in subtree)
			{
				Engine.RegisterGameObject(g);
			}
			foreach (GameObject g in subtree)
			{
				if (!g.m_destroyed && g.activeInHierarchy)
				{
					Engine.Activate(g);
				}
			}
			return component == null ? root : ctx.Map(component);
		}

		static GameObject CopyTree(GameObject src, Transform parent, Context ctx)
		{
			GameObject dst = new GameObject(src.name, false);
			ctx.map[src] = dst;
			ctx.map[src.m_transform] = dst.m_transform;
			dst.m_active_self = src.m_active_self;
			dst.layer = src.layer;
			dst.tag = src.tag;
			dst.hideFlags = src.hideFlags;
			dst.m_transform.CopyLocal(src.m_transform);
			if (parent != null)
			{
				dst.m_transform.m_parent = parent;
				parent.m_children.Add(dst.m_transform);
			}
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed)
				{
					continue;
				}
				Component nc = (Component)NewInstance(c.GetType());
				nc.m_game_object = dst;
				dst.m_components.Add(nc);
				ctx.map[c] = nc;
				Behaviour b = c as Behaviour;
				if (b != null)
				{
					((Behaviour)nc).m_enabled = b.m_enabled;
				}
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					((MonoBehaviour)nc).useGUILayout = mb.useGUILayout;
				}
			}
			foreach (Transform child in src.m_transform.m_children)
			{
				CopyTree(child.m_game_object, dst.m_transform, ctx);
			}
			return dst;
		}

		static object NewInstance(Type t)
		{
			try
			{
				return Activator.CreateInstance(t, true);
			}
			catch (MissingMethodException)
			{
				object o = RuntimeHelpers.GetUninitializedObject(t);
				Object uo = o as Object;
				if (!ReferenceEquals(uo, null))
				{
					uo.AssignNewId();
				}
				return o;
			}
		}

		static bool IsEngineBase(Type t)
		{
			return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
		}

		static void CopyFields(object src, object dst, Context ctx, int depth)
		{
			for (Type t = src.GetType(); !IsEngineBase(t); t = t.BaseType)
			{
				bool engine_type = IsEngineState(t);
				foreach (FieldInfo f in t.GetFields(k_fields))
				{
					if (f.IsLiteral)
					{
						continue;
					}
					if (engine_type)
					{
						f.SetValue(dst, CopyValue(f.GetValue(src), ctx, depth, true));
					}
					else if (IsSerialized(f))
					{
						// A null that is not an object reference leaves the copy's own initial value.
						object value = f.GetValue(src);
						if (value != null || typeof(Object).IsAssignableFrom(f.FieldType))
						{
							f.SetValue(dst, CopyValue(value, ctx, depth, false));
						}
					}
				}
			}
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
			{
				return false;
			}
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
			{
				return false;
			}
			return IsSerializableType(f.FieldType, true);
		}

		// A UnityEngine class of this stand-in (its fields are the engine's native state).
		static bool IsEngineState(Type t)
		{
			return t.Assembly == s_engine && t.Namespace == "UnityEngine";
		}

		static bool IsSerializableType(Type t, bool allow_collection)
		{
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsEngineState(t))
			{
				return true;
			}
			if (t.IsArray)
			{
				return allow_collection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				return allow_collection && IsSerializableType(t.GetGenericArguments()[0], false);
			}
			if (t.IsAbstract || t.IsInterface || t.IsGenericType || typeof(Delegate).IsAssignableFrom(t) || t.Assembly == typeof(object).Assembly)
			{
				return false;
			}
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		static object CopyValue(object v, Context ctx, int depth, bool engine_state)
		{
			if (v == null || v is string)
			{
				return v;
			}
			Type t = v.GetType();
			if (t.IsValueType)
			{
				return v;
			}
			Object uo = v as Object;
			if (!ReferenceEquals(uo, null))
			{
				return ctx.Map(uo);
			}
			// Past ten levels the original object itself is put in the copy, so the original and
			// the copy share it; Unity's serializer instead stops writing data beyond its depth
			// limit.
			if (depth >= k_max_depth || typeof(Delegate).IsAssignableFrom(t))
			{
				return v;
			}
			object done;
			// A plain object reached twice becomes one shared copy here, which keeps the link
			// between fields; Unity's serializer treats such classes like structs, so each field
			// would get its own copy.
			if (ctx.copies.TryGetValue(v, out done))
			{
				return done;
			}
			Array arr = v as Array;
			if (arr != null)
			{
				if (arr.Rank != 1)
				{
					return arr.Clone();
				}
				Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
				ctx.copies[v] = copy;
				for (int i = 0; i < arr.Length; i++)
				{
					copy.SetValue(CopyValue(arr.GetValue(i), ctx, depth + 1, engine_state), i);
				}
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				ctx.copies[v] = list;
				foreach (object item in (IList)v)
				{
					list.Add(CopyValue(item, ctx, depth + 1, engine_state));
				}
				return list;
			}
			if (engine_state && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				IDictionary dict = (IDictionary)Activator.CreateInstance(t);
				ctx.copies[v] = dict;
				foreach (DictionaryEntry e in (IDictionary)v)
				{
					dict[CopyValue(e.Key, ctx, depth + 1, true)] = CopyValue(e.Value, ctx, depth + 1, true);
				}
				return dict;
			}
			if (t.Assembly == typeof(object).Assembly || !(t.IsDefined(typeof(SerializableAttribute), false) || IsEngineState(t)))
			{
				return v;
			}
			object obj = NewInstance(t);
			ctx.copies[v] = obj;
			CopyFields(v, obj, ctx, depth + 1);
			return obj;
		}
	}
}
