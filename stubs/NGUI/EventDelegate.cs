// Stand-in for NGUI's EventDelegate (UI plug-in; not rebuilt): a callback wired to a widget event (onClick, onChange, onFinished).
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	// Copied with its widget (Instantiate); a code callback is not.
	public MonoBehaviour target;
	public string methodName;
	Callback m_callback;

	public EventDelegate(Callback call)
	{
		m_callback = call;
	}

	// As the editor wires it: a public parameterless method of a component, called by name.
	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public bool Execute()
	{
		if (m_callback != null)
		{
			m_callback();
			return true;
		}
		if (target != null && !string.IsNullOrEmpty(methodName))
		{
			System.Reflection.MethodInfo method = target.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
			if (method != null)
			{
				method.Invoke(target, null);
				return true;
			}
			Debug.LogError("EventDelegate: " + target.GetType().Name + " has no method " + methodName + "()");
		}
		return false;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		// A copy: a callback may change the list.
		foreach (EventDelegate del in list.ToArray())
		{
			if (del != null)
			{
				del.Execute();
			}
		}
	}

	public static void Add(List<EventDelegate> list, Callback callback)
	{
		list.Add(new EventDelegate(callback));
	}
}
