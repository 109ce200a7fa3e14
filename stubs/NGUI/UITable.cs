// Stand-in for NGUI's UITable (UI plug-in; not rebuilt): lays its active children out in rows and columns.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	// 0: all children in one row.
	public int columns;
	public Vector2 padding = Vector2.zero;

	// Children in their order, left to right and top to bottom; a cell is as wide and tall as the
	// largest widget of its column and row.
	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf)
			{
				children.Add(child);
			}
		}
		int cols = columns > 0 ? columns : Mathf.Max(children.Count, 1);
		int rows = (children.Count + cols - 1) / cols;
		float[] widths = new float[cols];
		float[] heights = new float[Mathf.Max(rows, 1)];
		for (int i = 0; i < children.Count; i++)
		{
			UIWidget widget = children[i].GetComponent<UIWidget>();
			if (widget != null)
			{
				widths[i % cols] = Mathf.Max(widths[i % cols], widget.width);
				heights[i / cols] = Mathf.Max(heights[i / cols], widget.height);
			}
		}
		float y = 0f;
		for (int row = 0; row < rows; row++)
		{
			float x = 0f;
			for (int col = 0; col < cols && row * cols + col < children.Count; col++)
			{
				Transform child = children[row * cols + col];
				child.localPosition = new Vector3(x + padding.x, y - padding.y, child.localPosition.z);
				x += widths[col] + padding.x * 2f;
			}
			y -= heights[row] + padding.y * 2f;
		}
	}
}
