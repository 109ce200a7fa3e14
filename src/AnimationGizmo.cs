/*
 * Routes gizmo drawing through one overridable method: once with no offset, and twice at z offsets
 * of plus and minus 0.5 when selected. The base method draws nothing.
 */
using UnityEngine;

[System.Serializable]
public class AnimationGizmo : MonoBehaviour
{
	public Transform child_obj;
	
	public AnimationGizmo ()
	{
	}
	
	public virtual void Awake ()
	{
		
	}
	
	public virtual void OnDrawGizmos ()
	{
		DrawGizmoInternal (Vector3.zero, false, null);
	}
	
	public virtual void OnDrawGizmosSelected ()
	{
		DrawGizmoInternal (new Vector3 (0, 0, 0.5f), true, null);
		DrawGizmoInternal (new Vector3 (0, 0, -0.5f), true, null);
	}
	
	public virtual void DrawGizmoInternal (Vector3 _pos_offset, bool selected, GameObject trigger_obj)
	{
	}
}
