// Stand-in for NGUI's UIFilledSprite: a sprite that holds how much of it is filled (0 to 1).
using UnityEngine;

public class UIFilledSprite : UISprite
{
	public float fillAmount = 1f;
}
