// Stand-in for UnityScript.Lang.UnityRuntimeServices (the UnityScript runtime's foreach support; not rebuilt).
using System;
using System.Collections;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public static readonly IEnumerator EmptyEnumerator = ((IEnumerable)new object[0]).GetEnumerator();

		// The enumerator a compiled `for (x in obj)` walks: over an array or list one that can write
		// the loop variable back (see Update), over anything else enumerable (a Transform's children,
		// an Animation's states...) its own enumerator; nothing for null.
		public static IEnumerator GetEnumerator(object obj)
		{
			if (obj == null)
			{
				return EmptyEnumerator;
			}
			if (obj is IList)
			{
				return new ListUpdateableEnumerator((IList)obj);
			}
			if (obj is IEnumerator)
			{
				return (IEnumerator)obj;
			}
			if (obj is IEnumerable)
			{
				return ((IEnumerable)obj).GetEnumerator();
			}
			throw new ArgumentException("Cannot iterate over " + obj.GetType().FullName);
		}

		// An assignment to the loop variable inside the loop: stored into the current element where
		// the collection is a writable array or list; otherwise nothing to write back.
		public static void Update(IEnumerator e, object newValue)
		{
			ListUpdateableEnumerator list = e as ListUpdateableEnumerator;
			if (list != null)
			{
				list.Update(newValue);
			}
		}

		sealed class ListUpdateableEnumerator : IEnumerator
		{
			readonly IList m_list;
			int m_index = -1;

			public ListUpdateableEnumerator(IList list)
			{
				m_list = list;
			}

			public object Current
			{
				get
				{
					return m_list[m_index];
				}
			}

			public bool MoveNext()
			{
				return ++m_index < m_list.Count;
			}

			public void Reset()
			{
				m_index = -1;
			}

			public void Update(object newValue)
			{
				if (m_index >= 0 && m_index < m_list.Count && !m_list.IsReadOnly && !ReferenceEquals(m_list[m_index], newValue))
				{
					m_list[m_index] = newValue;
				}
			}
		}
	}
}
