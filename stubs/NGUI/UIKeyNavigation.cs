// Stand-in for NGUI's UIKeyNavigation (UI plug-in; not rebuilt): moves the key/pad selection between UI objects, as the game drives it.
using System.Collections.Generic;
using UnityEngine;

public class UIKeyNavigation : MonoBehaviour
{
	internal static readonly List<UIKeyNavigation> s_list = new List<UIKeyNavigation>();

	protected virtual void OnEnable()
	{
		s_list.Add(this);
	}

	protected virtual void OnDisable()
	{
		s_list.Remove(this);
	}

	// The game's own message: select this object.
	public void OnSelectLanvora()
	{
		UICamera.selectedObjectLanvora = gameObject;
	}

	// The game's own addition: an arrow key (or pad direction) moves the selection from the
	// selected object; with nothing selected the first navigable object is.
	public static void NavigationKeyDown(KeyCode key)
	{
		GameObject selected = UICamera.selectedObjectLanvora;
		UIKeyNavigation from = selected != null && selected.activeInHierarchy ? selected.GetComponent<UIKeyNavigation>() : null;
		if (from == null)
		{
			foreach (UIKeyNavigation nav in s_list)
			{
				if (nav.IsNavigable())
				{
					UICamera.selectedObjectLanvora = nav.gameObject;
					break;
				}
			}
			return;
		}
		GameObject target = from.GetTarget(key);
		if (target != null)
		{
			UICamera.selectedObjectLanvora = target;
		}
	}

	bool IsNavigable()
	{
		return enabled && gameObject.activeInHierarchy;
	}

	GameObject GetTarget(KeyCode key)
	{
		Vector3 dir;
		switch (key)
		{
			case KeyCode.UpArrow: dir = new Vector3(0f, 1f, 0f); break;
			case KeyCode.DownArrow: dir = new Vector3(0f, -1f, 0f); break;
			case KeyCode.LeftArrow: dir = new Vector3(-1f, 0f, 0f); break;
			case KeyCode.RightArrow: dir = new Vector3(1f, 0f, 0f); break;
			default: return null;
		}
		// The nearest other navigable object lying in that direction (within 45 degrees of it), by
		// world position.
		Vector3 from = transform.position;
		UIKeyNavigation best = null;
		float best_dist = float.MaxValue;
		foreach (UIKeyNavigation nav in s_list)
		{
			if (nav == this || !nav.IsNavigable())
			{
				continue;
			}
			Vector3 delta = nav.transform.position - from;
			delta.z = 0f;
			float along = Vector3.Dot(delta, dir);
			if (along <= 0f || along < delta.magnitude * 0.7071f)
			{
				continue;
			}
			float dist = delta.sqrMagnitude;
			if (dist < best_dist)
			{
				best_dist = dist;
				best = nav;
			}
		}
		return best != null ? best.gameObject : null;
	}
}
