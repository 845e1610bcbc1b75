// Levels 3 to 6, the hunting grounds: the objects HuntingScene and UITeaching look up, with the inspector values they read.
using UnityEngine;
using Cmd = MUIMessage.UICommand;
using Trigger = AnimationOrTween.Trigger;

public static class HuntLevel
{
	public static void Build()
	{
		GameObject tSceneObj = new GameObject("HuntingScene");
		HuntingScene tScene = tSceneObj.AddComponent<HuntingScene>();
		tSceneObj.AddComponent<AudioSource>();
		tScene.HuntingBackgroundMusic = Parts.Clip("HuntingMusic");

		GameObject tCamera = Parts.Camera();
		Parts.PopPanel(tCamera);
		// The teaching panel is built like the map level's, with the training next and exit
		// commands.
		Parts.Teaching("TeachingPanel", tCamera, tSceneObj, Cmd.UI_COMMAND_TRAINING_NEXT, Cmd.UI_COMMAND_TRAINING_EXIT);

		Parts.Node("LoadingSlider", Parts.Node("LoadingPanel", tCamera)).AddComponent<UISlider>();

		GameObject tNormal = Parts.Node("NormalPanel", tCamera);
		Parts.Node("CrossTexture", tNormal).AddComponent<UITexture>();
		Parts.Button("AimButton", tNormal, Cmd.UI_COMMAND_HUNTING_AIM, tSceneObj);
		// The bag button sends BAG_OK to open the bag. BAG_BACK belongs to the window's close
		// button further down.
		Parts.Button("BagButton", tNormal, Cmd.UI_COMMAND_HUNTING_BAG_OK, tSceneObj);
		Parts.Button("FireButton", tNormal, Cmd.UI_COMMAND_HUNTING_FIRE, tSceneObj);
		Parts.Button("MenuButton", tNormal, Cmd.UI_COMMAND_HUNTING_MENU, tSceneObj);
		Parts.Label("MoneyLab", Parts.Sprite("Money", tNormal));
		Parts.Label("TimeLab", Parts.Sprite("Time", tNormal));
		GameObject tKill = Parts.Node("KillDis", tNormal);
		Parts.Sprite("KillIcon", tKill);
		Parts.Label("Price", tKill);
		Parts.Sprite("HeadShoot", tKill);
		// ComboDis hangs from the camera, not from NormalPanel, so it sits in its own subtree
		// apart from the normal HUD.
		Parts.Label("ComboLab", Parts.Sprite("ComboDis", tCamera));

		GameObject tAim = Parts.Node("AimPanel", tNormal);
		Parts.Node("SnipeTexture", tAim).AddComponent<UITexture>();
		Parts.Node("SnipeLBTexture", tAim).AddComponent<UITexture>();
		Parts.Node("SnipeRBTexture", tAim).AddComponent<UITexture>();
		// A single sprite carries two MUIMessage components, added by Stable. Pressing it sends
		// STABLE_OK and releasing it sends STABLE_CANCEL, so the stabilizer is active only while
		// the button is held.
		GameObject tStable = Parts.Sprite("StableButton", tAim);
		Stable(tStable, Trigger.OnPressTrue, Cmd.UI_COMMAND_HUNTING_STABLE_OK, tSceneObj);
		Stable(tStable, Trigger.OnPressFalse, Cmd.UI_COMMAND_HUNTING_STABLE_CANCEL, tSceneObj);
		Parts.Node("StableGauge", tStable).AddComponent<UIFilledSprite>().spriteName = "StableGauge";
		Parts.Label("DistanceLab", tAim);
		GameObject tClips = Parts.Node("Clips", tAim);
		// UIClips finds ClipsLab and LoadSprite by name among its own children, so both must stay
		// direct children of Clips.
		tClips.AddComponent<UIClips>();
		Parts.Label("ClipsLab", tClips);
		Parts.Node("LoadSprite", tClips).AddComponent<UIFilledSprite>().spriteName = "LoadSprite";

		Parts.Node("RadarPanel", tCamera);

		// This is a row template: it has no parent and becomes a prefab. Its Name, Price and
		// Button/Label children are the names UIBagPanel looks up on each copy. The button has no
		// target here, so it sends nothing until UIBagPanel sets the command data and target on a
		// copy.
		GameObject tBagRow = Parts.Node("BagRow", null);
		Parts.Label("Name", tBagRow);
		Parts.Label("Price", tBagRow);
		Parts.Label("Label", Parts.Button("Button", tBagRow, Cmd.UI_COMMAND_HUNTING_BAG_USEITEM, null));
		Engine.MakePrefab(tBagRow);

		GameObject tWindow = Parts.Node("Window", Parts.Node("BagPanel", tCamera));
		Parts.Sprite("BagBackground", tWindow).transform.localScale = new Vector3(400f, 300f, 1f);
		Parts.Button("CloseBagButton", tWindow, Cmd.UI_COMMAND_HUNTING_BAG_BACK, tSceneObj);
		Parts.Sprite("UseItemButton", tWindow);
		Parts.Label("BagItemInfo", tWindow);
		GameObject tView = Parts.Node("BagItemViewPanel", tWindow);
		// The UIPanel is added before UIBagPanel, on the same object that will hold the
		// instantiated rows.
		tView.AddComponent<UIPanel>().clipRange = new Vector4(0f, 0f, 400f, 250f);
		UIBagPanel tBag = tView.AddComponent<UIBagPanel>();
		// Every use button the bag creates gets m_Target as its target, so item use is reported to
		// the hunting scene.
		tBag.m_RowPrefab = tBagRow;
		tBag.m_Target = tSceneObj;

		// The result row needs an Icon sprite and a Count label, the two names
		// UIHuntingResultPanel.InitItem looks up.
		GameObject tResultRow = Parts.Node("ResultRow", null);
		Parts.Sprite("Icon", tResultRow);
		Parts.Label("Count", tResultRow);
		Engine.MakePrefab(tResultRow);

		GameObject tMyResult = Parts.Node("MyResult", Parts.Node("ResultPanel", tCamera));
		Parts.Sprite("Result", tMyResult);
		Parts.Node("ResultList", tMyResult).AddComponent<UIHuntingResultPanel>().m_RowPrefab = tResultRow;
		Parts.Button("ResultOkButton", tMyResult, Cmd.UI_COMMAND_HUNTING_RESULT_OK, tSceneObj);

		GameObject tMenu = Parts.Node("MenuPanel", tCamera);
		Parts.Button("MenuBackButton", tMenu, Cmd.UI_COMMAND_HUNTING_MENU_BACK, tSceneObj);
		Parts.Button("MenuHelpButton", tMenu, Cmd.UI_COMMAND_HUNTING_MENU_HELP, tSceneObj);
		Parts.Button("MenuExitButton", tMenu, Cmd.UI_COMMAND_HUNTING_MENU_EXIT, tSceneObj);
	}

	/// <summary>
	/// Adds one MUIMessage that fires aCommand at aScene only on the press edge named by aTrigger.
	/// Calling it twice on one button gives separate down and up commands.
	/// </summary>
	static void Stable(GameObject aButton, Trigger aTrigger, Cmd aCommand, GameObject aScene)
	{
		MUIMessage tMessage = aButton.AddComponent<MUIMessage>();
		tMessage.trigger = aTrigger;
		tMessage.command = aCommand;
		tMessage.target = aScene;
	}
}
