/*
 * Component whose only data is one serialized GameObject reference.
 */
using System;

[Serializable]
public class ObjectReference : UnityEngine.MonoBehaviour
{

	public UnityEngine.GameObject object_reference;
}
