// Stand-in for NGUI's NGUITools (UI plug-in; not rebuilt): helpers on game objects.
using UnityEngine;

public static class NGUITools
{
	// Deactivating switches off the object alone. Activating switches it on and, where none of its
	// children is active, its children too, down the tree (so a tree switched off piece by piece
	// comes back whole).
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null)
		{
			return;
		}
		if (state)
		{
			Activate(go.transform);
		}
		else
		{
			go.SetActive(false);
		}
	}

	static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		for (int i = 0; i < t.childCount; i++)
		{
			if (t.GetChild(i).gameObject.activeSelf)
			{
				return;
			}
		}
		for (int i = 0; i < t.childCount; i++)
		{
			Activate(t.GetChild(i));
		}
	}
}
