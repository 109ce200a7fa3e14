/*
 * Empty component with only an empty Main method and no state.
 */
using System;
using UnityEngine;

[Serializable]
public class GizmoUtils : MonoBehaviour
{
	public GizmoUtils()
	{
	}

	public virtual void Main()
	{
	}
}
