// Stand-in for NGUI's UIRect (UI plug-in; not rebuilt): the common base of widgets and panels, for their alpha.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}
