// Stand-in for UnityEngine.GUI, GUIStyle, GUIStyleState, GUIContent and GUISkin (engine not rebuilt; nothing is drawn, a button answers a mouse click inside it).
namespace UnityEngine
{
	public class GUIStyleState
	{
		public Texture2D background { get; set; }
	}

	public class GUIStyle
	{
		public string name { get; set; } = "";
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public Vector2 contentOffset { get; set; }
		public TextAnchor alignment { get; set; }
		public int fontSize { get; set; }

		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			normal = new GUIStyleState { background = other.normal.background };
			contentOffset = other.contentOffset;
			alignment = other.alignment;
			fontSize = other.fontSize;
		}

		// A style name stands for that style of the current skin (an empty style of that name
		// when the skin has none).
		public static implicit operator GUIStyle(string str)
		{
			GUIStyle style = GUI.skin.FindStyle(str);
			return style ?? new GUIStyle { name = str };
		}
	}

	public class GUIContent
	{
		public string text { get; set; } = "";
		public Texture image { get; set; }

		public GUIContent(string text, Texture image)
		{
			this.text = text;
			this.image = image;
		}
	}

	public sealed class GUISkin : Object
	{
		public GUIStyle[] customStyles { get; set; } = new GUIStyle[0];

		public GUIStyle FindStyle(string styleName)
		{
			foreach (GUIStyle style in customStyles)
			{
				if (style != null && string.Equals(style.name, styleName, System.StringComparison.OrdinalIgnoreCase))
					return style;
			}
			return null;
		}
	}

	// Immediate-mode controls drawn from OnGUI. Nothing is drawn; a button (or toggle) is clicked
	// when the left mouse button was released inside its rect this frame, in GUI coordinates
	// (origin at the top left of the screen).
	public static class GUI
	{
		static GUISkin s_skin;
		static GUISkin s_default_skin;

		public static Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
		public static bool enabled { get; set; } = true;

		internal static void ResetState()
		{
			s_skin = null;
			color = new Color(1f, 1f, 1f, 1f);
			enabled = true;
		}

		public static GUISkin skin
		{
			get
			{
				if (s_skin)
					return s_skin;
				if (!s_default_skin)
					s_default_skin = new GUISkin { name = "Default" };
				return s_default_skin;
			}
			set { s_skin = value; }
		}

		static Vector2 MouseInGUI()
		{
			Vector3 m = Input.mousePosition;
			return new Vector2(m.x, Screen.height - m.y);
		}

		internal static bool Contains(Rect r, Vector2 p)
		{
			return p.x >= r.x && p.x < r.x + r.width && p.y >= r.y && p.y < r.y + r.height;
		}

		static bool Clicked(Rect position)
		{
			return enabled && Input.GetMouseButtonUp(0) && Contains(position, MouseInGUI());
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return Clicked(position);
		}

		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			return Clicked(position);
		}

		public static bool Toggle(Rect position, bool value, string text)
		{
			return Clicked(position) ? !value : value;
		}

		// Dragging with the left button held inside the slider moves its value.
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Vector2 m = MouseInGUI();
			if (enabled && Input.GetMouseButton(0) && Contains(position, m) && position.width > 0f)
				return Mathf.Lerp(leftValue, rightValue, (m.x - position.x) / position.width);
			return value;
		}

		public static void Label(Rect position, string text)
		{
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill, bool alphaBlend = true, float imageAspect = 0f)
		{
		}
	}
}
