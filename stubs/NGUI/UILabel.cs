// Stand-in for NGUI's UILabel: a widget that holds its text.
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = "";
}
