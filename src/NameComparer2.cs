/*
 * Orders Transform objects by their GameObject names, compared ordinally and case-insensitively,
 * for non-generic sorting.
 */
using System;
using System.Collections;

[Serializable]
public class NameComparer2 : IComparer
{
	public NameComparer2()
	{
	}

	public virtual int Compare(object trA, object trB)
	{
		return string.Compare((trA as UnityEngine.Transform).gameObject.name, (trB as UnityEngine.Transform).gameObject.name, StringComparison.OrdinalIgnoreCase);
	}
}
