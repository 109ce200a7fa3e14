// Stand-in for UnityEngine.MonoBehaviour (engine not rebuilt): coroutines and delayed calls of a script.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout = true;

		public static void print(object message)
		{
			Debug.Log(message);
		}

		// ---- delayed calls by name (scaled time) ----

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Invoker.Add(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			Invoker.Cancel(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			Invoker.Cancel(this, methodName);
		}

		public bool IsInvoking(string methodName)
		{
			return Invoker.IsInvoking(this, methodName);
		}

		// ---- coroutines ----

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutine.Start(this, routine, null);
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine)
		{
			return Coroutine.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return Coroutine.StartByName(this, methodName, null, false);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			return Coroutine.StartByName(this, methodName, value, true);
		}

		// By name: only the coroutines that were started by that name.
		public void StopCoroutine(string methodName)
		{
			Coroutine.Stop(this, c => c.m_method_name == methodName);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Coroutine.Stop(this, c => c.m_routine == routine);
		}

		public void StopAllCoroutines()
		{
			Coroutine.Stop(this, c => true);
		}
	}
}
