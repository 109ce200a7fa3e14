// Stand-in for UnityEngine.GameObject (engine not rebuilt): activation, components, tags, layers, look-ups, messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_active_self = true;
		internal bool m_dont_destroy_on_load;
		internal bool m_registered;
		int m_layer;
		string m_tag = "Untagged";

		public GameObject(string name)
		{
			Init(name, true);
		}

		// Instantiate builds the copy's objects without registering them until the copy is complete.
		internal GameObject(string name, bool register)
		{
			Init(name, register);
		}

		void Init(string name, bool register)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.m_game_object = this;
			m_components.Add(m_transform);
			if (register)
			{
				Engine.RegisterGameObject(this);
			}
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }

		public int layer
		{
			get { return m_layer; }
			set
			{
				if (value < 0 || value > 31)
				{
					Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]");
					return;
				}
				m_layer = value;
			}
		}

		public string tag
		{
			get { return m_tag; }
			// Any string is taken here, and null or empty becomes Untagged; Unity rejects a tag
			// that is not defined in its tag settings.
			set { m_tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		}

		public bool CompareTag(string tag)
		{
			// A tag that is not defined just gives false here, while Unity logs an error for it.
			return m_tag == tag;
		}

		// ---- activation ----

		public bool activeSelf { get { return m_active_self; } }

		// A prefab (Engine.NewPrefab) is in no scene, so it is not active in any hierarchy.
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
				{
					if (!t.m_game_object.m_active_self || !t.m_game_object.m_registered)
					{
						return false;
					}
				}
				return true;
			}
		}

		// The old property: reads whether the object is active in the scene, writes SetActive.
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (m_destroyed || m_active_self == value)
			{
				return;
			}
			Engine.ChangeActivation(this, () => m_active_self = value);
		}

		public void SetActiveRecursively(bool state)
		{
			if (m_destroyed)
			{
				return;
			}
			Engine.ChangeActivation(this, () =>
			{
				foreach (GameObject go in m_transform.Subtree())
				{
					go.m_active_self = state;
				}
			});
		}

		// ---- components ----

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				Debug.LogError("AddComponent asking for invalid type " + componentType);
				return null;
			}
			if (componentType == typeof(Transform))
			{
				return m_transform;
			}
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type t in req.Types)
				{
					if (t != null && GetComponent(t) == null)
					{
						AddComponent(t);
					}
				}
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_game_object = this;
			m_components.Add(c);
			if (activeInHierarchy && Engine.IsRegistered(this))
			{
				Engine.AwakeAndEnable(c);
			}
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal static bool TypeMatches(Component c, Type type)
		{
			return !c.m_destroyed && type.IsInstanceOfType(c);
		}

		internal static bool NameMatches(Component c, string typeName)
		{
			if (c.m_destroyed)
			{
				return false;
			}
			for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
			{
				if (t.Name == typeName)
				{
					return true;
				}
			}
			return false;
		}

		internal static Array TypedArray(Type type, List<Component> list)
		{
			Type element = typeof(Component).IsAssignableFrom(type) ? type : typeof(Component);
			Array a = Array.CreateInstance(element, list.Count);
			for (int i = 0; i < list.Count; i++)
			{
				a.SetValue(list[i], i);
			}
			return a;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
			{
				if (TypeMatches(c, type))
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_components)
			{
				if (NameMatches(c, type))
				{
					return c;
				}
			}
			return null;
		}

		// Depth first over this object and its children; inactive objects are skipped.
		public Component GetComponentInChildren(Type type)
		{
			foreach (GameObject go in m_transform.Subtree())
			{
				if (go.activeInHierarchy)
				{
					Component c = go.GetComponent(type);
					if (c != null)
					{
						return c;
					}
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return (T)GetComponentInChildren(typeof(T));
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			foreach (GameObject go in m_transform.Subtree())
			{
				if (includeInactive || go.activeInHierarchy)
				{
					foreach (Component c in go.m_components)
					{
						if (TypeMatches(c, type))
						{
							list.Add(c);
						}
					}
				}
			}
			return (Component[])TypedArray(type, list);
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return (T[])GetComponentsInChildren(typeof(T), false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			return (T[])GetComponentsInChildren(typeof(T), includeInactive);
		}

		// ---- messages ----

		public void SendMessage(string methodName)
		{
			Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver, Messages.Scope.Self);
		}

		public void SendMessage(string methodName, object value)
		{
			Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver, Messages.Scope.Self);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Messages.Send(this, methodName, null, false, options, Messages.Scope.Self);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Messages.Send(this, methodName, value, true, options, Messages.Scope.Self);
		}

		public void BroadcastMessage(string methodName)
		{
			Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver, Messages.Scope.Children);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			Messages.Send(this, methodName, null, false, options, Messages.Scope.Children);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			Messages.Send(this, methodName, parameter, true, options, Messages.Scope.Children);
		}

		// ---- look-ups ----

		// The first active object with that name; a name with '/' is a path ("/a/b" from a root).
		public static GameObject Find(string name)
		{
			if (name == null)
			{
				return null;
			}
			bool from_root = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.LiveGameObjects())
			{
				if (go.activeInHierarchy && PathMatches(go, parts, from_root))
				{
					return go;
				}
			}
			return null;
		}

		static bool PathMatches(GameObject go, string[] parts, bool from_root)
		{
			Transform t = go.m_transform;
			for (int i = parts.Length - 1; i >= 0; i--)
			{
				if (t == null || t.m_game_object.name != parts[i])
				{
					return false;
				}
				t = t.m_parent;
			}
			return !from_root || t == null;
		}

		/// <summary>
		/// A tag that no live active object carries, defined or not, gives an empty array here;
		/// Unity throws a UnityException for a tag that is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.LiveGameObjects())
			{
				if (go.m_tag == tag && go.activeInHierarchy)
				{
					list.Add(go);
				}
			}
			return list.ToArray();
		}
	}
}
