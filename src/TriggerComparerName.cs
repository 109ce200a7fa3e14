/*
 * Orders Transforms by their GameObject names, ignoring case, for use with non-generic sorts such
 * as ArrayList.Sort.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class TriggerComparerName : IComparer
{
    public TriggerComparerName() { }

    public virtual int Compare(object trA, object trB)
    {
        return string.Compare(((trA as Transform).gameObject).name, ((trB as Transform).gameObject).name, true);
    }
}
