using UnityEngine;

public class UITextLanguage : MonoBehaviour
{
	private UISprite tTextSprite;
	// Use this for initialization
	void Start ()
	{
		tTextSprite = gameObject.GetComponent<UISprite>();
		
		//语言
		if(PlayerInfo.Instance().PlayerLanguage == 1)
		{
			// The sprite name is the object name plus a suffix. For example, "Title" becomes
			// "TitleEn"; every language other than 1 gets "Cn".
			tTextSprite.spriteName = gameObject.name + "En";
		}
		else
		{
			tTextSprite.spriteName = gameObject.name + "Cn";
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
