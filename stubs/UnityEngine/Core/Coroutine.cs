// Stand-in for UnityEngine.Coroutine and the engine's coroutine scheduler (not rebuilt).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		static readonly List<Coroutine> s_running = new List<Coroutine>();

		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_method_name;
		internal bool m_done;
		readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		object m_wait;
		int m_wait_frame;
		Engine.Phase m_wait_phase;
		float m_wait_until;
		int m_wait_fixed;

		Coroutine()
		{
		}

		// The first step runs at once, inside StartCoroutine.
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method_name)
		{
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: the routine is null");
				return null;
			}
			if (!owner || owner.m_game_object == null)
			{
				return null;
			}
			if (!owner.m_game_object.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.m_owner = owner;
			c.m_routine = routine;
			c.m_method_name = method_name;
			c.m_stack.Push(routine);
			s_running.Add(c);
			c.Advance();
			return c;
		}

		internal static Coroutine StartByName(MonoBehaviour owner, string method_name, object value, bool has_value)
		{
			object[] args = null;
			MethodInfo m = method_name == null ? null : Messages.Pick(owner.GetType(), method_name, value, has_value, out args);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + method_name + "' couldn't be started!");
				return null;
			}
			IEnumerator routine;
			try
			{
				routine = (IEnumerator)m.Invoke(owner, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
			return Start(owner, routine, method_name);
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in s_running)
			{
				if (c.m_owner == (object)owner && !c.m_done && which(c))
				{
					c.m_done = true;
				}
			}
		}

		internal static void Reset()
		{
			s_running.Clear();
		}

		// Resumes, in this phase of the frame, every coroutine whose wait is over.
		internal static void RunPhase(Engine.Phase phase)
		{
			int count = s_running.Count;
			for (int i = 0; i < count; i++)
			{
				Coroutine c = s_running[i];
				if (c.m_done)
				{
					continue;
				}
				if (!c.m_owner || c.m_owner.m_game_object == null)
				{
					c.m_done = true;
					continue;
				}
				if (c.Ready(phase))
				{
					c.Advance();
				}
			}
			s_running.RemoveAll(r => r.m_done);
		}

		bool Ready(Engine.Phase phase)
		{
			bool later_frame = Time.frameCount > m_wait_frame;
			object w = m_wait;
			if (w is WaitForEndOfFrame)
			{
				return phase == Engine.Phase.EndOfFrame && (later_frame || m_wait_phase < Engine.Phase.EndOfFrame);
			}
			if (w is WaitForFixedUpdate)
			{
				return phase == Engine.Phase.Fixed && Engine.s_fixed_steps > m_wait_fixed;
			}
			if (phase != Engine.Phase.Update || !later_frame)
			{
				return false;
			}
			if (w is WaitForSeconds)
			{
				// A float step of rounding does not cost a whole frame.
				return Time.time >= m_wait_until - 1e-5f;
			}
			if (w is Coroutine)
			{
				return ((Coroutine)w).m_done;
			}
			if (w is AsyncOperation)
			{
				return ((AsyncOperation)w).isDone;
			}
			if (w is WWW)
			{
				return ((WWW)w).isDone;
			}
			return true;
		}

		// Runs the routine up to its next yield; a yielded IEnumerator runs nested inside it.
		void Advance()
		{
			while (!m_done)
			{
				if (m_stack.Count == 0)
				{
					m_done = true;
					return;
				}
				IEnumerator top = m_stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					m_done = true;
					return;
				}
				if (m_done)
				{
					return;
				}
				if (!more)
				{
					m_stack.Pop();
					continue;
				}
				object y = top.Current;
				IEnumerator nested = y as IEnumerator;
				if (nested != null)
				{
					m_stack.Push(nested);
					continue;
				}
				m_wait = y;
				m_wait_frame = Time.frameCount;
				m_wait_phase = Engine.s_phase;
				m_wait_fixed = Engine.s_fixed_steps;
				WaitForSeconds s = y as WaitForSeconds;
				if (s != null)
				{
					m_wait_until = Time.time + s.m_seconds;
				}
				return;
			}
		}
	}
}
