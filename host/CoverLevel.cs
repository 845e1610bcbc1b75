// Level 1, the title screen: the objects CoverScene and UITeaching look up, with the inspector values they read.
using UnityEngine;
using Cmd = MUIMessage.UICommand;

public static class CoverLevel
{
	public static void Build()
	{
		// Every button below routes its command to this object through MUIMessage. The scene's
		// fields are filled in here, not in an inspector.
		GameObject tSceneObj = new GameObject("CoverScene");
		CoverScene tScene = tSceneObj.AddComponent<CoverScene>();
		tSceneObj.AddComponent<AudioSource>();
		tScene.CoverBackgroundMusic = Parts.Clip("CoverMusic");

		GameObject tCamera = Parts.Camera();
		// The camera is the root of all the UI, so every panel built below is one of its
		// descendants.
		tScene.UI_Camera = tCamera;
		Parts.PopPanel(tCamera);

		Parts.Node("BackgroundPanel", tCamera);
		GameObject tAnimation = Parts.Node("AnimationPanel", tCamera);
		// Only the animation panel is moved, one unit along z. The other panels keep the origin
		// they get from Parts.Node.
		tAnimation.transform.localPosition = new Vector3(0f, 0f, 1f);
		Parts.Sprite("UpSprite", tAnimation, "CoverUp");
		Parts.Sprite("DownSprite", tAnimation, "CoverDown");
		GameObject tForeground = Parts.Node("ForegroundPanel", tCamera);
		Parts.Sprite("UpAd", tForeground, "Ad");
		Parts.Sprite("DownAd", tForeground, "Ad");

		GameObject tMain = Parts.Node("MainPanel", tCamera);
		Parts.Sprite("Title", tMain).AddComponent<UITextLanguage>();
		tScene.UI_StartButton = Parts.Button("StartButton", tMain, Cmd.UI_COMMAND_COVER_START, tSceneObj);
		tScene.UI_HelpButton = Parts.Button("HelpButton", tMain, Cmd.UI_COMMAND_COVER_HELP, tSceneObj);
		tScene.UI_AboutButton = Parts.Button("AboutButton", tMain, Cmd.UI_COMMAND_COVER_ABOUT, tSceneObj);
		// Exit is the only cover button not stored on the scene, but it still sends its command to
		// the scene object.
		Parts.Button("ExitButton", tMain, Cmd.UI_COMMAND_COVER_EXIT, tSceneObj);

		// Help uses the shared teaching layout with the cover's own next and return commands,
		// where the map and hunt levels pass the training ones.
		Parts.Teaching("HelpPanel", tCamera, tSceneObj, Cmd.UI_COMMAND_COVER_HELP_NEXT, Cmd.UI_COMMAND_COVER_HELP_RETURN);

		GameObject tAbout = Parts.Node("AboutPanel", tCamera);
		Parts.Sprite("AboutContent", tAbout).AddComponent<UITextLanguage>();
		Parts.Button("AboutReturn", tAbout, Cmd.UI_COMMAND_COVER_ABOUT_RETURN, tSceneObj);
	}
}
