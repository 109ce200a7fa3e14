// Stand-in for NGUI's UISprite (UI plug-in; not rebuilt): a widget showing a sprite of an atlas by name.
public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
}
