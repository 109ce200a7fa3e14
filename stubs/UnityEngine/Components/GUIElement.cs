// Stand-in for UnityEngine.GUIElement, GUITexture and GUIText (engine not rebuilt; nothing is drawn, the screen rect is real).
namespace UnityEngine
{
	public class GUIElement : Behaviour
	{
		// The object's position is a viewport point, its scale a share of the screen, and the
		// pixel inset is added in pixels, as the engine lays out a GUI element.
		internal virtual Rect ScreenRect()
		{
			Vector3 pos = transform.position;
			Vector3 scale = transform.localScale;
			float w = Screen.width, h = Screen.height;
			return new Rect(pos.x * w - scale.x * w * 0.5f, pos.y * h - scale.y * h * 0.5f, scale.x * w, scale.y * h);
		}

		// screenPosition is in screen pixels, origin at the bottom left.
		public bool HitTest(Vector3 screenPosition)
		{
			return GUI.Contains(ScreenRect(), new Vector2(screenPosition.x, screenPosition.y));
		}
	}

	public sealed class GUITexture : GUIElement
	{
		public Rect pixelInset { get; set; }

		internal override Rect ScreenRect()
		{
			Rect r = base.ScreenRect();
			Rect inset = pixelInset;
			return new Rect(r.x + inset.x, r.y + inset.y, r.width + inset.width, r.height + inset.height);
		}
	}

	public sealed class GUIText : GUIElement
	{
	}
}
