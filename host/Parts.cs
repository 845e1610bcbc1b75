// What a scene file would hold, made in code: named objects with the components and inspector values the scripts read.
using UnityEngine;

public static class Parts
{
	public static GameObject Node(string aName, GameObject aParent, float aX = 0f, float aY = 0f)
	{
		GameObject tObj = new GameObject(aName);
		if(aParent != null)
		{
			tObj.transform.parent = aParent.transform;
		}
		tObj.transform.localPosition = new Vector3(aX, aY, 0f);
		return tObj;
	}

	public static GameObject Label(string aName, GameObject aParent, string aText = "", float aX = 0f, float aY = 0f)
	{
		GameObject tObj = Node(aName, aParent, aX, aY);
		tObj.AddComponent<UILabel>().text = aText;
		return tObj;
	}

	public static GameObject Sprite(string aName, GameObject aParent, string aSprite = null, float aX = 0f, float aY = 0f)
	{
		GameObject tObj = Node(aName, aParent, aX, aY);
		tObj.AddComponent<UISprite>().spriteName = aSprite ?? aName;
		return tObj;
	}

	public static GameObject Button(string aName, GameObject aParent, MUIMessage.UICommand aCommand, GameObject aTarget, string aData = "")
	{
		GameObject tObj = Sprite(aName, aParent);
		MUIMessage tMessage = tObj.AddComponent<MUIMessage>();
		tMessage.command = aCommand;
		tMessage.target = aTarget;
		tMessage.commandData = aData;
		return tObj;
	}

	// The screen's UI root: a camera object that holds every panel.
	public static GameObject Camera()
	{
		return Node("Camera", Node("UI Root", null));
	}

	public static GameObject PopPanel(GameObject aCamera)
	{
		GameObject tPop = Node("PopPanel", aCamera);
		Label("PopLab", tPop);
		return tPop;
	}

	// The lesson board that UITeaching drives; its next and skip buttons send the given commands.
	public static GameObject Teaching(string aName, GameObject aCamera, GameObject aScene, MUIMessage.UICommand aNext, MUIMessage.UICommand aSkip)
	{
		GameObject tPanel = Node(aName, aCamera);
		GameObject tInfo = Sprite("TeachInfo", tPanel);
		tInfo.AddComponent<UITeaching>();
		Label("TeachInfoLab", tInfo);
		Sprite("HeadIcon", tInfo, "HeadIcon1");
		Sprite("CurrentView", Sprite("HelpView", tPanel), "Help");
		Button("NextButton", tPanel, aNext, aScene);
		Button("SkipButton", tPanel, aSkip, aScene);
		return tPanel;
	}

	public static AudioClip Clip(string aName)
	{
		AudioClip tClip = new AudioClip();
		tClip.name = aName;
		return tClip;
	}
}
