// Stand-in for UnityEngine.Object (engine not rebuilt): instance ids, names, destruction, copies and look-ups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Object
	{
		static int s_next_instance_id;

		int m_instance_id;
		string m_name;
		internal bool m_destroyed;
		public HideFlags hideFlags;

		public Object()
		{
			m_instance_id = ++s_next_instance_id;
			m_name = "";
			if (!(this is GameObject) && !(this is Component))
			{
				Engine.RegisterAsset(this);
			}
		}

		public string name
		{
			get { return GetNameInternal(); }
			set { SetNameInternal(value); }
		}

		internal virtual string GetNameInternal() { return m_name; }
		internal virtual void SetNameInternal(string value) { m_name = value ?? ""; }

		// Called by Instantiate on the copy after its fields were copied; a stand-in with engine-side
		// state that the field copy does not cover fixes it here (map gives an object's copy).
		internal virtual void OnInstantiated(Object original, Func<Object, Object> map)
		{
		}

		// A member-wise copy with its own id (Instantiate of objects that are not in a scene).
		internal Object CloneShallow()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_instance_id = ++s_next_instance_id;
			copy.m_destroyed = false;
			Engine.RegisterAsset(copy);
			return copy;
		}

		// For an object made without its constructor.
		internal void AssignNewId()
		{
			m_instance_id = ++s_next_instance_id;
			m_name = "";
		}

		public override int GetHashCode() { return m_instance_id; }

		// Reference equality; the == operator below adds the engine's "destroyed equals null".
		public override bool Equals(object other) { return ReferenceEquals(this, other); }

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		static bool IsAlive(Object o)
		{
			return !ReferenceEquals(o, null) && !o.m_destroyed;
		}

		public static implicit operator bool(Object exists)
		{
			return IsAlive(exists);
		}

		public static bool operator ==(Object x, Object y)
		{
			bool x_alive = IsAlive(x);
			bool y_alive = IsAlive(y);
			if (!x_alive || !y_alive)
			{
				return x_alive == y_alive;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		// ---- destruction ----

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (!IsAlive(obj))
			{
				return;
			}
			Engine.QueueDestroy(obj, t);
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!IsAlive(obj))
			{
				return;
			}
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (ReferenceEquals(go, null) && target is Component)
			{
				go = ((Component)target).gameObject;
			}
			if (!ReferenceEquals(go, null))
			{
				go.m_dont_destroy_on_load = true;
			}
		}

		// ---- copies ----

		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Instantiate(original, null, null);
		}

		// ---- look-ups ----

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		// Components (enabled or not) and GameObjects of active objects, and other live objects
		// made at run time (materials, textures...); the array's element type is the asked type.
		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.FindObjects(type, false);
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return (T[])FindObjectsOfType(typeof(T));
		}
	}
}
