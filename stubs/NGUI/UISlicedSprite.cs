// Stand-in for NGUI's UISlicedSprite (not NGUI's code): a sprite drawn nine-sliced; nothing more is needed here.
public class UISlicedSprite : UISprite
{
}
