// Stand-in for UnityEngine.Component (engine not rebuilt): what every component reaches through its GameObject.
using System;

namespace UnityEngine
{
	public partial class Component : Object
	{
		internal GameObject m_game_object;
		internal bool m_awoken;
		internal bool m_enable_sent; // OnEnable was sent and OnDisable not since
		internal bool m_started;

		public GameObject gameObject { get { return m_game_object; } }

		public Transform transform { get { return m_game_object != null ? m_game_object.m_transform : null; } }

		internal override string GetNameInternal()
		{
			return m_game_object != null ? m_game_object.name : base.GetNameInternal();
		}

		internal override void SetNameInternal(string value)
		{
			if (m_game_object != null)
			{
				m_game_object.name = value;
			}
			else
			{
				base.SetNameInternal(value);
			}
		}

		// The engine's old shortcut for gameObject.active.
		public bool active
		{
			get { return m_game_object.active; }
			set { m_game_object.active = value; }
		}

		public bool CompareTag(string tag) { return m_game_object.CompareTag(tag); }

		public Component GetComponent(Type type) { return m_game_object.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return m_game_object.GetComponent<T>(); }
		public Component GetComponent(string type) { return m_game_object.GetComponent(type); }
		public Component GetComponentInChildren(Type t) { return m_game_object.GetComponentInChildren(t); }
		public T GetComponentInChildren<T>() where T : Component { return m_game_object.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return m_game_object.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return m_game_object.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { m_game_object.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_game_object.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_game_object.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_game_object.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { m_game_object.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { m_game_object.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_game_object.BroadcastMessage(methodName, parameter, options); }
	}
}
