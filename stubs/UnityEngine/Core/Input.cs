// Stand-in for UnityEngine.Input, Touch and TouchPhase (engine not rebuilt): what the host or a test set for the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4,
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public sealed class Input
	{
		// What the setters asked for; it becomes the current state when the next frame begins.
		sealed class State
		{
			public readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
			public readonly Dictionary<string, float> axes = new Dictionary<string, float>();
			public readonly bool[] mouse = new bool[3];
			public Vector3 mouse_position;
			public Touch[] touches = new Touch[0];
			public Vector3 acceleration = new Vector3(0f, 0f, -1f);

			public State Copy()
			{
				State s = new State();
				s.keys.UnionWith(keys);
				foreach (KeyValuePair<string, float> a in axes)
				{
					s.axes[a.Key] = a.Value;
				}
				Array.Copy(mouse, s.mouse, mouse.Length);
				s.mouse_position = mouse_position;
				s.touches = (Touch[])touches.Clone();
				s.acceleration = acceleration;
				return s;
			}
		}

		static State s_next = new State();
		static State s_current = new State();
		static State s_previous = new State();

		Input()
		{
		}

		internal static void Reset()
		{
			s_next = new State();
			s_current = new State();
			s_previous = new State();
		}

		internal static void BeginFrame()
		{
			s_previous = s_current;
			s_current = s_next.Copy();
		}

		// ---- stand-in-only setters (for the next frame) ----

		public static void SetKey(KeyCode key, bool down)
		{
			if (down)
			{
				s_next.keys.Add(key);
			}
			else
			{
				s_next.keys.Remove(key);
			}
		}

		public static void SetAxis(string axisName, float value)
		{
			s_next.axes[axisName] = value;
		}

		public static void SetMousePosition(Vector3 position)
		{
			s_next.mouse_position = position;
		}

		public static void SetMouseButton(int button, bool down)
		{
			if (button >= 0 && button < s_next.mouse.Length)
			{
				s_next.mouse[button] = down;
			}
		}

		public static void SetTouches(params Touch[] touches)
		{
			s_next.touches = touches == null ? new Touch[0] : (Touch[])touches.Clone();
		}

		// ---- keys ----

		public static bool GetKey(KeyCode key) { return s_current.keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_current.keys.Contains(key) && !s_previous.keys.Contains(key); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }

		// Key names as the engine writes them: "a", "space", "joystick button 3", "joystick 4 button 0"...
		static KeyCode KeyFromName(string name)
		{
			string n = (name ?? "").Trim().ToLowerInvariant();
			if (n.StartsWith("joystick "))
			{
				string[] parts = n.Split(' ');
				int button;
				int stick;
				if (parts.Length == 3 && parts[1] == "button" && int.TryParse(parts[2], out button))
				{
					return (KeyCode)((int)KeyCode.JoystickButton0 + button);
				}
				if (parts.Length == 4 && int.TryParse(parts[1], out stick) && parts[2] == "button" && int.TryParse(parts[3], out button))
				{
					return (KeyCode)((int)KeyCode.Joystick1Button0 + (stick - 1) * 20 + button);
				}
			}
			if (n.Length == 1 && n[0] >= '0' && n[0] <= '9')
			{
				return (KeyCode)((int)KeyCode.Alpha0 + (n[0] - '0'));
			}
			if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z')
			{
				return (KeyCode)((int)KeyCode.A + (n[0] - 'a'));
			}
			switch (n)
			{
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "enter": return KeyCode.KeypadEnter;
				case "left ctrl": return KeyCode.LeftControl;
				case "right ctrl": return KeyCode.RightControl;
				case "left alt": return KeyCode.LeftAlt;
				case "right alt": return KeyCode.RightAlt;
			}
			KeyCode k;
			if (Enum.TryParse(n.Replace(" ", ""), true, out k))
			{
				return k;
			}
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		// ---- axes and buttons ----

		public static float GetAxis(string axisName)
		{
			// An axis that was never set reads 0 here; Unity throws an ArgumentException for an
			// axis not set up in its input settings.
			float v;
			return s_current.axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		public static float GetAxisRaw(string axisName)
		{
			// Gives the same value as GetAxis because nothing is smoothed here, while Unity
			// smooths GetAxis but not GetAxisRaw.
			return GetAxis(axisName);
		}

		// No virtual button is held: the host sets keys, axes, the mouse and touches only.
		public static bool GetButton(string buttonName) { return false; }
		/// <summary>
		/// Unity throws an ArgumentException for a button not set up in its input settings; here
		/// every name gives false.
		/// </summary>
		public static bool GetButtonDown(string buttonName) { return false; }

		// Clears this frame's input; held keys and buttons count as new presses again later.
		public static void ResetInputAxes()
		{
			s_current = new State();
			s_current.mouse_position = s_previous.mouse_position;
			s_previous = new State();
		}

		public static string[] GetJoystickNames()
		{
			// Always empty, so no joystick is ever reported, whatever keys the host sets.
			return new string[0];
		}

		// ---- mouse ----

		public static Vector3 mousePosition { get { return s_current.mouse_position; } }

		public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && s_current.mouse[button]; }
		public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && s_current.mouse[button] && !s_previous.mouse[button]; }
		public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && !s_current.mouse[button] && s_previous.mouse[button]; }

		// ---- touch and device ----

		public static int touchCount { get { return s_current.touches.Length; } }

		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= s_current.touches.Length)
			{
				throw new ArgumentException("Index out of bounds.");
			}
			return s_current.touches[index];
		}

		public static Vector3 acceleration { get { return s_current.acceleration; } }

		// The device is held the way the screen is shaped.
		public static DeviceOrientation deviceOrientation
		{
			get { return Screen.width >= Screen.height ? DeviceOrientation.LandscapeLeft : DeviceOrientation.Portrait; }
		}
	}
}
