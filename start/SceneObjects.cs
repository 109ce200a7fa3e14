using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Start
{
	/// <summary>
	/// Builds one scene the way the engine loads one: every root object is made inactive, filled and
	/// joined first, and all of them are switched on together at the end (Awake, OnEnable), so each
	/// component wakes with its fields set and the scene's other objects there. A component gets what
	/// the engine's serializer gives a scene component: no null string, array, list or serializable
	/// class in its serialized fields.
	/// </summary>
	public sealed class SceneObjects
	{
		private readonly List<GameObject> m_roots = new List<GameObject>();

		/// <summary>
		/// A root object of the scene; it wakes with the others in Activate, or stays off when it
		/// is off in the scene (until the scene's code switches it on).
		/// </summary>
		public GameObject Root(string _name, bool _active = true)
		{
			GameObject go = new GameObject(_name);
			go.SetActive(false);
			if (_active)
				m_roots.Add(go);
			return go;
		}

		/// <summary>
		/// A child object at its parent's place; an inactive one stays off when the scene wakes.
		/// </summary>
		public static GameObject Child(string _name, GameObject _parent, bool _active = true)
		{
			GameObject go = new GameObject(_name);
			go.transform.parent = _parent.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.layer = _parent.layer;
			go.SetActive(_active);
			return go;
		}

		/// <summary>
		/// Adds a component to an object of the scene that is not awake yet.
		/// </summary>
		public static T Add<T>(GameObject _go) where T : Component
		{
			T c = _go.AddComponent<T>();
			Serialized.Fill(c);
			return c;
		}

		/// <summary>
		/// A child object holding one component.
		/// </summary>
		public static T Child<T>(string _name, GameObject _parent, bool _active = true) where T : Component
		{
			return Add<T>(Child(_name, _parent, _active));
		}

		/// <summary>
		/// Wakes the scene: the roots in the order they were made.
		/// </summary>
		public void Activate()
		{
			foreach (GameObject go in m_roots)
			{
				if (go)
					go.SetActive(true);
			}
			m_roots.Clear();
		}
	}

	/// <summary>
	/// What the engine's serializer does for a component that a scene holds: its serialized fields
	/// (public or [SerializeField], not [NonSerialized], not static) of a string, array, List or
	/// [Serializable] class type are never null - an empty string, an empty array or list, a new
	/// object (whose own fields are filled the same way, a few levels deep). References to engine
	/// objects stay as they are.
	/// </summary>
	public static class Serialized
	{
		private const int c_max_depth = 7;

		public static void Fill(object _obj)
		{
			Fill(_obj, 0);
		}

		private static void Fill(object _obj, int _depth)
		{
			if (_obj == null || _depth > c_max_depth)
				return;
			for (Type t = _obj.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				if (t.Assembly == typeof(GameObject).Assembly && t.Namespace == "UnityEngine")
					break;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerializedField(f))
						continue;
					object value = f.GetValue(_obj);
					if (value == null)
					{
						value = NewValue(f.FieldType);
						if (value == null)
							continue;
						f.SetValue(_obj, value);
					}
					if (IsSerializableClass(f.FieldType))
						Fill(value, _depth + 1);
				}
			}
		}

		private static bool IsSerializedField(FieldInfo _f)
		{
			if (_f.IsInitOnly || _f.IsLiteral || _f.IsDefined(typeof(NonSerializedAttribute), false))
				return false;
			if (!_f.IsPublic && _f.GetCustomAttribute<SerializeField>() == null)
				return false;
			return !typeof(Delegate).IsAssignableFrom(_f.FieldType);
		}

		private static bool IsSerializableClass(Type _t)
		{
			return _t.IsClass && !_t.IsAbstract && _t != typeof(string) && !_t.IsArray
				&& !typeof(UnityEngine.Object).IsAssignableFrom(_t)
				&& !typeof(Delegate).IsAssignableFrom(_t)
				&& !_t.IsGenericType
				&& _t.IsDefined(typeof(SerializableAttribute), false)
				&& _t.GetConstructor(Type.EmptyTypes) != null;
		}

		private static object NewValue(Type _t)
		{
			if (_t == typeof(string))
				return string.Empty;
			if (_t.IsArray && _t.GetArrayRank() == 1 && IsElementType(_t.GetElementType()))
				return Array.CreateInstance(_t.GetElementType(), 0);
			if (_t.IsGenericType && _t.GetGenericTypeDefinition() == typeof(List<>) && IsElementType(_t.GetGenericArguments()[0]))
				return Activator.CreateInstance(_t);
			if (IsSerializableClass(_t))
				return Activator.CreateInstance(_t);
			return null;
		}

		// What the serializer keeps in an array or a list.
		private static bool IsElementType(Type _t)
		{
			return _t.IsPrimitive || _t.IsEnum || _t == typeof(string)
				|| typeof(UnityEngine.Object).IsAssignableFrom(_t)
				|| _t.IsValueType
				|| IsSerializableClass(_t);
		}
	}
}
