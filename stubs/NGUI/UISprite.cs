// Stand-in for NGUI's UISprite (the UI library can't be had here): a widget showing the atlas sprite it names.
public class UISprite : UIWidget {
	public string spriteName;
}
