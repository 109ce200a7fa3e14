/*
 * Stores per-camera view settings: a show flag and a rectangle defaulting to 100 by 100 at the
 * origin.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class SelectedCameraView : MonoBehaviour
{
	public bool showView;

	public Rect ViewRect;

	public SelectedCameraView()
	{
		showView = true;
		ViewRect = new Rect(0f, 0f, 100f, 100f);
	}

	public new void Main()
	{
	}
}
