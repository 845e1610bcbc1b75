// Stand-in for NGUI's UISprite: a widget that holds the name of its atlas sprite.
using UnityEngine;

public class UISprite : UIWidget
{
	public string spriteName = "";
}
