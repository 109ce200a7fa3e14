// Stand-in for NGUI's UIScrollView (UI plug-in; not rebuilt): a scrolled area and its scroll bar.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	// Its value is the scroll position (0 top, 1 bottom).
	public UIProgressBar verticalScrollBar;
}
