using System;
using UnityEngine;

/// <summary>
/// The turning airplane preview of the plane selection screen: a camera that renders the preview
/// plane into a rect of the screen. The statics act on the preview of the current scene, if any.
/// </summary>
[Serializable]
public class gui_airplane : MonoBehaviour
{
	public Camera airplane_camera;
	public Transform airplane_root;
	/// <summary>
	/// Degrees a second, in real time, so the preview also turns while the world is paused.
	/// </summary>
	public float rotation_speed = 30.0f;

	[NonSerialized]
	public static gui_airplane s_instance;
	[NonSerialized]
	private static bool s_active = false;

	public virtual void Awake()
	{
		s_instance = this;
		SetVisible(s_active);
	}

	public virtual void OnDestroy()
	{
		if (s_instance == this)
			s_instance = null;
	}

	public static void Activate()
	{
		s_active = true;
		if (s_instance)
			s_instance.SetVisible(true);
	}

	public static void Deactivate()
	{
		s_active = false;
		if (s_instance)
			s_instance.SetVisible(false);
	}

	/// <summary>
	/// Called every frame while the selection screen is up: places the preview in the GUI rect
	/// (top-left origin) and turns the plane.
	/// </summary>
	public static void DrawAirplane(Rect _rect)
	{
		if (!s_active || !s_instance)
			return;
		s_instance.DrawAirplaneInternal(_rect);
	}

	private void DrawAirplaneInternal(Rect _rect)
	{
		if (airplane_camera && Screen.width > 0 && Screen.height > 0)
		{
			// Camera rects are normalized with the origin at the bottom left.
			airplane_camera.rect = new Rect(_rect.x / Screen.width, 1.0f - (_rect.y + _rect.height) / Screen.height, _rect.width / Screen.width, _rect.height / Screen.height);
		}
		if (airplane_root)
			airplane_root.Rotate(0, rotation_speed * Time.unscaledDeltaTime, 0);
	}

	private void SetVisible(bool _visible)
	{
		if (airplane_camera)
			airplane_camera.enabled = _visible;
		if (airplane_root)
			airplane_root.gameObject.SetActive(_visible);
	}
}
