// Stand-in for NGUI's UILabel (not NGUI's code): a widget that holds its text.
public class UILabel : UIWidget
{
	public string text = string.Empty;
}
