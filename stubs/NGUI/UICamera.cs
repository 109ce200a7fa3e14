// Stand-in for NGUI's UICamera (UI plug-in; not rebuilt): sends touches and clicks to UI objects, plus the game's own key-navigation selection and blink.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// The UI cameras that are enabled, in the order they came.
	internal static readonly List<UICamera> s_list = new List<UICamera>();
	internal static Camera s_current_camera;
	internal static GameObject s_selected;
	internal static UIWidget s_blink_widget;
	internal static float s_blink_alpha;
	internal static bool s_prev_submit;

	// The UICamera handling the current event.
	public static UICamera current;
	// What the last successful Raycast hit.
	public static RaycastHit lastHit;

	// The camera of the last event, else the camera of the first enabled UICamera.
	public static Camera currentCamera
	{
		get
		{
			if (s_current_camera != null)
			{
				return s_current_camera;
			}
			foreach (UICamera ui in s_list)
			{
				Camera cam = ui.GetComponent<Camera>();
				if (cam != null && cam.enabled)
				{
					return cam;
				}
			}
			return null;
		}
	}

	// The game's own addition: the object that key and pad navigation has selected.
	public static GameObject selectedObjectLanvora
	{
		get
		{
			return s_selected;
		}
		set
		{
			if (s_selected != value)
			{
				UnBlinkSelectedButton();
				s_selected = value;
			}
		}
	}

	protected virtual void OnEnable()
	{
		s_list.Add(this);
	}

	protected virtual void OnDisable()
	{
		s_list.Remove(this);
	}

	// The pad's accept key (set by the game in UIKeyBinding.s_A_key_down) clicks the selected
	// object, as NGUI's submit key does; only the first frame of a press counts.
	protected virtual void Update()
	{
		if (s_list.Count == 0 || s_list[0] != this)
		{
			return;
		}
		bool submit = UIKeyBinding.s_A_key_down;
		if (submit && !s_prev_submit && s_selected != null && s_selected.activeInHierarchy)
		{
			Click(s_selected);
		}
		s_prev_submit = submit;
	}

	// The first UI object under the screen position, through the enabled UI cameras (latest first);
	// sets lastHit and currentCamera.
	public static bool Raycast(Vector3 inPos)
	{
		for (int i = s_list.Count - 1; i >= 0; i--)
		{
			UICamera ui = s_list[i];
			Camera cam = ui.GetComponent<Camera>();
			if (cam == null || !cam.enabled)
			{
				continue;
			}
			RaycastHit hit;
			if (Physics.Raycast(cam.ScreenPointToRay(inPos), out hit, float.PositiveInfinity, cam.cullingMask))
			{
				lastHit = hit;
				s_current_camera = cam;
				current = ui;
				return true;
			}
		}
		return false;
	}

	// Forgets touches and key presses in progress (no release or click is sent for them).
	public static void ClearInput()
	{
		s_prev_submit = UIKeyBinding.s_A_key_down;
		current = null;
	}

	// Stand-in only: a tap on the object, sent as NGUI sends it - OnPress(true), OnPress(false),
	// OnClick - to the object's components (a missing receiver is no error). An inactive object, or
	// one whose collider is switched off, cannot be touched.
	public static void Click(GameObject go)
	{
		if (go == null || !go.activeInHierarchy)
		{
			Debug.Log("UICamera.Click: object is missing or inactive");
			return;
		}
		Collider col = go.GetComponent<Collider>();
		if (col != null && !col.enabled)
		{
			Debug.Log("UICamera.Click: the collider of " + go.name + " is disabled");
			return;
		}
		UICamera before = current;
		current = s_list.Count > 0 ? s_list[0] : null;
		try
		{
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		}
		finally
		{
			current = before;
		}
	}

	// The game's own addition: called every frame while a button is selected by keys or pad; its
	// widget's alpha goes between full and half, switching every 0.3 s of real time.
	public static void BlinkSelectedButton()
	{
		if (s_selected == null)
		{
			UnBlinkSelectedButton();
			return;
		}
		if (s_blink_widget == null)
		{
			s_blink_widget = s_selected.GetComponent<UIWidget>();
			if (s_blink_widget == null)
			{
				s_blink_widget = s_selected.GetComponentInChildren<UIWidget>();
			}
			if (s_blink_widget == null)
			{
				return;
			}
			s_blink_alpha = s_blink_widget.alpha;
		}
		bool dim = Mathf.Repeat(RealTime.time, 0.6f) >= 0.3f;
		s_blink_widget.alpha = dim ? s_blink_alpha * 0.5f : s_blink_alpha;
	}

	// The game's own addition: the blinking button gets its alpha back.
	public static void UnBlinkSelectedButton()
	{
		if (s_blink_widget != null)
		{
			s_blink_widget.alpha = s_blink_alpha;
		}
		s_blink_widget = null;
	}
}
