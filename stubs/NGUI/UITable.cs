// Stand-in for NGUI's UITable (UI plug-in; not rebuilt): lays its active children out in a row.
using UnityEngine;

public class UITable : MonoBehaviour
{
	// The active children in their order, in one row, each as wide as its widget.
	public void Reposition()
	{
		float x = 0f;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf)
			{
				continue;
			}
			child.localPosition = new Vector3(x, 0f, child.localPosition.z);
			UIWidget widget = child.GetComponent<UIWidget>();
			if (widget != null)
			{
				x += widget.width;
			}
		}
	}
}
