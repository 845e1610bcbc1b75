// Stand-in for NGUI's UITexture: a widget that holds the material of its texture (never null).
using UnityEngine;

public class UITexture : UIWidget
{
	public Material material = new Material();
}
