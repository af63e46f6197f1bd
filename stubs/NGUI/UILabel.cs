// Stand-in for NGUI's UILabel (the UI library can't be had here): a widget holding its text.
public class UILabel : UIWidget {
	public string text = string.Empty;
}
