// Stand-in for NGUI's UISlider (UI plug-in; not rebuilt): a progress bar the player can drag.
public class UISlider : UIProgressBar
{
}
