// Level 2, the map and its shop: the objects MapScene, UIShopTab and UITeaching look up, with their inspector values.
using UnityEngine;
using Cmd = MUIMessage.UICommand;

public static class MapLevel
{
	public static void Build()
	{
		GameObject tSceneObj = new GameObject("MapScene");
		MapScene tScene = tSceneObj.AddComponent<MapScene>();
		tSceneObj.AddComponent<AudioSource>();
		tScene.MapBackgroundMusic = Parts.Clip("MapMusic");

		// The area marker template carries its name label and a detail button with no target. It
		// is handed to MapScene as AreaPointPrefab rather than placed in the level.
		GameObject tPoint = Parts.Node("AreaPoint", null);
		Parts.Label("AreaName", tPoint);
		Parts.Button("AreaButton", tPoint, Cmd.UI_COMMAND_MAP_DETAIL, null);
		Engine.MakePrefab(tPoint);
		tScene.AreaPointPrefab = tPoint;

		GameObject tCamera = Parts.Camera();
		Parts.PopPanel(tCamera);
		// The teaching panel uses the same training commands as the hunting level.
		Parts.Teaching("TeachingPanel", tCamera, tSceneObj, Cmd.UI_COMMAND_TRAINING_NEXT, Cmd.UI_COMMAND_TRAINING_EXIT);

		GameObject tMap = Parts.Node("MapPanel", tCamera);
		Parts.Sprite("Map", Parts.Node("MapWindow", tMap), "Map");
		Parts.Button("CompoundButton", tMap, Cmd.UI_COMMAND_MAP_COMPOUND, tSceneObj);
		Parts.Button("ShopButton", tMap, Cmd.UI_COMMAND_MAP_SHOP, tSceneObj);
		Parts.Button("ReturnButton", tMap, Cmd.UI_COMMAND_MAP_EXIT, tSceneObj);
		GameObject tMoney = Parts.Sprite("Money", tMap);
		Parts.Label("MoneyLab", tMoney);
		Parts.Label("LevelLab", tMoney);

		GameObject tDetail = Parts.Sprite("DetailAreaPanel", tCamera, "DetailBoard");
		// The tween component is added disabled, so it does not run until something enables it.
		tDetail.AddComponent<TweenTransform>().enabled = false;
		Parts.Label("DetailName", tDetail);
		Parts.Label("AreaCost", tDetail);
		Parts.Label("AreaLv", tDetail);
		Parts.Label("AreaRang", tDetail);
		Parts.Sprite("AreaView", tDetail);
		Parts.Button("DetailOkButton", tDetail, Cmd.UI_COMMAND_MAP_DETAIL_OK, tSceneObj);
		Parts.Button("DetailBackButton", tDetail, Cmd.UI_COMMAND_MAP_DETAIL_BACK, tSceneObj);

		GameObject tShop = Parts.Node("ShopPanel", tCamera);
		Parts.Sprite("UpAd", tShop, "Ad");
		Parts.Sprite("DownAd", tShop, "Ad");
		GameObject tInfo = Parts.Node("PlayerInfo", tShop);
		Parts.Label("ShopMoneyLab", tInfo);
		Parts.Label("ShopLevelLab", tInfo);
		Parts.Label("ShopCashLab", tInfo);
		Parts.Sprite("ShopListBackground", tShop);

		// One row template serves all three shop lists. Its button is built with BUY_ITEM and no
		// target.
		GameObject tRow = Parts.Node("ShopRow", null);
		Parts.Label("Name", tRow);
		Parts.Label("Price", tRow);
		Parts.Label("Label", Parts.Button("Button", tRow, Cmd.UI_COMMAND_MAP_SHOP_BUY_ITEM, null));
		Engine.MakePrefab(tRow);

		UIShopTab tTab = Parts.Node("ShopTab", tShop).AddComponent<UIShopTab>();
		// The tab buttons are children of the ShopTab object, while the three lists they switch
		// between are siblings of it under ShopPanel.
		Parts.Button("WeaponTab", tTab.gameObject, Cmd.UI_COMMAND_MAP_SHOP_WEAPON, tSceneObj);
		Parts.Button("ItemTab", tTab.gameObject, Cmd.UI_COMMAND_MAP_SHOP_ITEM, tSceneObj);
		Parts.Button("ServiceTab", tTab.gameObject, Cmd.UI_COMMAND_MAP_SHOP_SERVICE, tSceneObj);
		// The three lists differ only in name and m_Type. All of them share the row template and
		// the scene target.
		tTab.m_WeaponPanel = ShopList("ShopWeaponPanel", tShop, UIShopTab.SHOP_STATE.WEAPON, tRow, tSceneObj);
		tTab.m_ItemPanel = ShopList("ShopItemPanel", tShop, UIShopTab.SHOP_STATE.ITEM, tRow, tSceneObj);
		tTab.m_ServicePanel = ShopList("ShopServicePanel", tShop, UIShopTab.SHOP_STATE.SERVICE, tRow, tSceneObj);
		Parts.Button("ShopExitButton", tShop, Cmd.UI_COMMAND_MAP_SHOP_BACK, tSceneObj);
	}

	/// <summary>
	/// Builds one shop list under aShop. It adds a UIPanel and then a UIShopItemPanel holding the
	/// list type, the row template and the scene to send commands to. It returns the list object
	/// for UIShopTab to keep.
	/// </summary>
	static GameObject ShopList(string aName, GameObject aShop, UIShopTab.SHOP_STATE aType, GameObject aRow, GameObject aScene)
	{
		GameObject tList = Parts.Node(aName, aShop);
		tList.AddComponent<UIPanel>();
		UIShopItemPanel tPanel = tList.AddComponent<UIShopItemPanel>();
		tPanel.m_Type = aType;
		tPanel.m_RowPrefab = aRow;
		tPanel.m_Target = aScene;
		return tList;
	}
}
