/*
 * Empty MonoBehaviour with no behaviour of its own; Main does nothing.
 */
using UnityEngine;

[System.Serializable]
public class TriggerGizmos : MonoBehaviour
{
    public TriggerGizmos() { }
    public virtual void Main() { }
}
