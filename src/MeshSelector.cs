/*
 * Unity component with no fields whose overridable Main does nothing.
 */
using UnityEngine;

[System.Serializable]
public class MeshSelector : MonoBehaviour
{
  public virtual void Main() { }
}
