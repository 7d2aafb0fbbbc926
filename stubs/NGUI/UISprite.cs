// Stand-in for NGUI's UISprite (not NGUI's code): a widget that names a sprite of an atlas.
public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName = string.Empty;
}
