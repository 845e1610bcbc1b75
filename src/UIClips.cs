using UnityEngine;

public class UIClips : MonoBehaviour
{
	/// <summary>
	/// Shows the clip count and sets the load sprite's fill to aLoad, which runs from 0 to 1.
	/// </summary>
	public void SetClips(int aClips, float aLoad)
	{
		transform.FindChild("ClipsLab").GetComponent<UILabel>().text = "" + aClips;
		transform.FindChild("LoadSprite").GetComponent<UIFilledSprite>().fillAmount = aLoad;
	}
}
