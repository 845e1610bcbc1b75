/*
 * Runs the map screen as three states: map, area detail and shop. These states are switched
 * through the state and message hooks inherited from SceneManager. Start finds the UI objects by
 * name, lays them out by screen width through InitUI and InitShopUI, builds two helper transforms
 * for the detail pop-up tween, and then enters the map state. Buttons and Update's Escape handling
 * both go through Message, which reads a command and its string data. Message then changes state
 * through SetState, or buys, equips and saves through the PlayerInfo singleton. Tween finish
 * callbacks close panels only after their slide-out ends, and purchase and reward callbacks add
 * cash and save.
 */
using UnityEngine;

public class MapScene : SceneManager
{	public const int SCENE_MAP_MAP = 0;
	public const int SCENE_MAP_DETAIL = 1;
	public const int SCENE_MAP_SHOP = 2;

	public GameObject UI_MapPanel;
	public GameObject UI_DetailAreaPanel;
	public GameObject UI_ShopPanel;
	public GameObject UI_TeachingPanel;

	/// <summary>
	/// These are the endpoints for the detail panel's TweenTransform. The target has the panel's
	/// laid-out scale, and the source has zero scale and an extra rotation, so the panel grows in
	/// from nothing and shrinks back.
	/// </summary>
	private GameObject m_TweenTarget;
	private GameObject m_TweenFrom;

	/// <summary>
	/// This is created on the first shop entry and reused for both slide-in and slide-out. It stays
	/// null until SetState(SCENE_MAP_SHOP) has run once.
	/// </summary>
	private TweenPosition	m_ShopTween;

	/// <summary>
	/// InitUI instantiates this once per hunting area, and it needs a UILabel and an MUIMessage
	/// among its children.
	/// </summary>
	public GameObject AreaPointPrefab;

	//MapPanel
	private GameObject UI_Money;
	private GameObject UI_CompoundButton;
	private GameObject UI_ShopButton;
	private GameObject UI_ReturnButton;
	private GameObject UI_MapWindow;
	private GameObject UI_Map;
	//ShopPanel
	private GameObject UI_UpAd;
	private GameObject UI_DownAd;
	private GameObject UI_PlayerInfo;
	private GameObject UI_ItemListBackground;
	private GameObject UI_WeaponList;
	private GameObject UI_ItemList;
	private GameObject UI_ShopExitButton;
	private GameObject UI_ShopTab;
	private GameObject UI_ShopWeaponPanel;
	private GameObject UI_ShopItemPanel;
	private GameObject UI_ShopServicePanel;
	//MapPanel
	private UILabel UI_MoneyLab;
	private UILabel UI_LevelLab;
	//ShopPanel
	private UILabel UI_ShopMoneyLab;
	private UILabel UI_ShopLevelLab;
	private UILabel UI_ShopCashLab;
	
	public AudioClip MapBackgroundMusic;

	void Start () {
		// Ad rewards are wired only when IsIAP is false. The callback is assigned before Configure
		// so that V4VC results reach OnV4VCResult.
		if(!PlayerInfo.IsIAP){
			AdColony.OnV4VCResult = OnV4VCResult;
			AdColony.Configure("1.1", "YOUR_ADCOLONY_APP_ID", new string[]{"YOUR_ADCOLONY_ZONE_ID", "YOUR_ADCOLONY_ZONE_ID", "YOUR_ADCOLONY_V4VC_ZONE_ID"});
		}
		// Restores normal time so tweens and Update run at full speed even if Time.timeScale was
		// changed before this scene.
		Time.timeScale = 1.0f;
		SetPop(GameObject.Find("PopPanel"));
		// Every lookup uses GameObject.Find, which only returns active objects, so these panels
		// must be active when Start runs. SetState hides the detail and shop panels afterwards.
		UI_TeachingPanel		= GameObject.Find("TeachingPanel");
		//MapPanel
		UI_MapPanel 			= GameObject.Find("MapPanel");
		UI_MapWindow			= GameObject.Find("MapWindow");
		UI_Map					= GameObject.Find("Map");
		UI_CompoundButton		= GameObject.Find("CompoundButton");
		UI_ShopButton			= GameObject.Find("ShopButton");
		UI_ReturnButton			= GameObject.Find("ReturnButton");
		UI_Money    			= GameObject.Find("Money");
		
		//AreaPanel
		UI_DetailAreaPanel	= GameObject.Find("DetailAreaPanel");
		
		//ShopPanel
		UI_ShopPanel		= GameObject.Find("ShopPanel");
		UI_UpAd				= GameObject.Find("UpAd");
		UI_DownAd			= GameObject.Find("DownAd");
		UI_PlayerInfo		= GameObject.Find("PlayerInfo");
		//ShopList
		UI_ShopTab				= GameObject.Find("ShopTab");
		UI_ItemListBackground	= GameObject.Find("ShopListBackground");
		UI_ShopWeaponPanel		= GameObject.Find("ShopWeaponPanel");
		UI_ShopItemPanel		= GameObject.Find("ShopItemPanel");
		UI_ShopServicePanel		= GameObject.Find("ShopServicePanel");
		UI_ShopExitButton		= GameObject.Find("ShopExitButton");
		//MapPanel
		UI_MoneyLab				= GameObject.Find("MoneyLab").GetComponent<UILabel>();
		UI_LevelLab				= GameObject.Find("LevelLab").GetComponent<UILabel>();
		
		//ShopPanel		
		UI_ShopMoneyLab				= GameObject.Find("ShopMoneyLab").GetComponent<UILabel>();
		UI_ShopLevelLab				= GameObject.Find("ShopLevelLab").GetComponent<UILabel>();
		UI_ShopCashLab				= GameObject.Find("ShopCashLab").GetComponent<UILabel>();

		// Layout must run before the tween helpers are built, because the target below copies the
		// detail panel scale that InitUI sets.
		InitUI();
		
		//演出用の一時GameObject
		m_TweenTarget					= new GameObject("TweenTarget");
		m_TweenTarget.transform.parent	= UI_MapPanel.transform;
		m_TweenTarget.transform.localPosition	= new Vector3(0.0f,0.0f,-1.0f);
		m_TweenTarget.transform.rotation		= Quaternion.identity;		
		// Copies the scale InitUI chose, for example 0.8 on an 800 to 959 pixel wide screen, so
		// the pop-in ends at the laid-out size.
		m_TweenTarget.transform.localScale		= new Vector3(UI_DetailAreaPanel.transform.localScale.x, UI_DetailAreaPanel.transform.localScale.y, UI_DetailAreaPanel.transform.localScale.z);
		m_TweenFrom						= new GameObject("TweenFrom");
		m_TweenFrom.transform.parent	= UI_MapPanel.transform;
		m_TweenFrom.transform.localPosition		= new Vector3(0.0f,0.0f,-1.0f);
		m_TweenFrom.transform.rotation			= Quaternion.identity;		
		m_TweenFrom.transform.localScale	= new Vector3(0.0f,0.0f,0.0f);
		// With zero scale and this rotation, the panel starts invisible and turns into place as
		// TweenTransform moves toward the target.
		m_TweenFrom.transform.Rotate(new Vector3(90.0f,0.0f,180.0f));
		m_ShopTween = null;
		
		// Unless the inherited m_State already equals SCENE_MAP_DETAIL, this shows the map, stops
		// the detail tween and hides the detail and shop panels.
		SetState(SCENE_MAP_MAP);
		
		PlayBackgroundMusic();
	}
	
	void OnDisable(){
	}
	
	/// <summary>
	/// Picks one scale factor from the screen width bracket: widths below 800 keep 0.4, and 960 to
	/// 1279 both use 1.0. It then scales the map, places one button per hunting area, and positions
	/// the money box and buttons as fractions of the screen size.
	/// </summary>
	void InitUI(){
		float Hscale = 0.4f;
		float Wscale = 0.4f;
		float MapScale = 0.4f;
		float scale = 0.4f;
		int MoneyXPos = (int)(Screen.width / 2 - 283f * scale / 2f);
		int MoneyYPos = (int)(Screen.height / 2 - 66f * scale / 2f);
		if(Screen.width >= 800 && Screen.width < 960){
			MapScale = 0.8f;
			Wscale = 0.8f;
			scale = 0.8f;
			Hscale = 0.8f;
		}
		else if(Screen.width >= 960 && Screen.width < 1024){
			MapScale = 1.0f;
			Wscale = 1.0f;
			scale = 1.0f;
			Hscale = 1.0f;
		}
		else if(Screen.width >= 1024 && Screen.width < 1280){
			MapScale = 1.0f;
			Wscale = 1.0f;
			scale = 1.0f;
			Hscale = 1.0f;
		}
		else if(Screen.width >= 1280 && Screen.width < 2048){
			MapScale = 1.2f;
			Wscale = 1.2f;
			scale = 1.2f;
			Hscale = 1.2f;
		}
		else if(Screen.width >= 2048){
			MapScale = 2.0f;
			Wscale = 2.0f;
			scale = 2.0f;
			Hscale = 2.0f;
		}
		
		// The map size is a 2048 by 1536 base times MapScale, so a scale of 0.4 gives 819.2 by
		// 614.4.
		UI_Map.transform.localScale = new Vector3(MapScale * 2048.0f, MapScale * 1536.0f, 1.0f);
		
		//マップ上に進撃先ボタンを表示する
		for(int i = 0; i < PlayerInfo.Instance().GetHuntingArea().Count; ++i){
			if( PlayerInfo.Instance().Level >= PlayerInfo.Instance().GetHuntingArea()[i].Level &&
				PlayerInfo.Instance().GetHuntingArea()[i].State == 0){
				PlayerInfo.Instance().GetHuntingArea()[i].State = 1;
			}
			GameObject point = (GameObject)Instantiate(AreaPointPrefab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
			point.transform.parent									= UI_MapWindow.transform;
			// Stored area positions are in base map units and are multiplied by MapScale, so
			// buttons stay aligned with the scaled map inside MapWindow.
			point.transform.localPosition							= new Vector3(PlayerInfo.Instance().GetHuntingArea()[i].Pos.x * MapScale, PlayerInfo.Instance().GetHuntingArea()[i].Pos.y * MapScale, 0.0f);
			point.transform.localScale								= new Vector3(MapScale, MapScale, 1.0f);
			point.GetComponentInChildren<UILabel>().text			= HuntingAreaInfo.GetName(i);
			point.GetComponentInChildren<MUIMessage>().target		= this.gameObject;
			// The area index becomes the button's command data string. Message parses it back with
			// Convert.ToInt32.
			point.GetComponentInChildren<MUIMessage>().commandData  = "" + i;
		}
		
		// Recomputed after the bracket is chosen so the offset from the top right uses the final
		// scale. For example, at 1280x720 with scale 1.2, x = 640 - 169.8 truncates to 470 and y =
		// 360 - 39.6 truncates to 320.
		MoneyXPos = (int)(Screen.width / 2 - 283f * scale / 2f);
		MoneyYPos = (int)(Screen.height / 2 - 66f * scale / 2f);
		//ManuPanelのボタン配置初期化
		UI_Money.transform.localScale			= new Vector3(scale, scale, 1.0f);
		UI_Money.transform.localPosition		= new Vector3(MoneyXPos, MoneyYPos, UI_Money.transform.localPosition.z);
		
		UI_CompoundButton.transform.localScale	= new Vector3(Wscale, Wscale, 1.0f);
		// Positions are measured from the screen centre. For example, the compound button sits 36%
		// of the width to the left and 40% of the height up.
		UI_CompoundButton.transform.localPosition	= new Vector3(-Screen.width * 3.6f  / 10f, Screen.height * 3.2f/ 8f, UI_CompoundButton.transform.localPosition.z);
		UI_ShopButton.transform.localScale		= new Vector3(Wscale, Wscale, 1.0f);
		UI_ShopButton.transform.localPosition	= new Vector3(-Screen.width * 3.5f / 10f, -Screen.height * 3.5f / 8f, UI_ShopButton.transform.localPosition.z);
		UI_ReturnButton.transform.localScale	= new Vector3(Wscale, Wscale, 1.0f);
		UI_ReturnButton.transform.localPosition	= new Vector3(Screen.width * 3.8f / 10f, -Screen.height * 3.5f / 8f, UI_ReturnButton.transform.localPosition.z);
		
		//Detailパネルの初期化
		UI_DetailAreaPanel.transform.localScale	= new Vector3(Hscale, Hscale, 1.0f);
		
		//ショップパネルの初期化
		InitShopUI();
	}

	/// <summary>
	/// Uses the same width brackets as InitUI, but each bracket also sets ad strip heights, the
	/// list clip size and the button scale. The 1024 to 1279 and 2048-and-over brackets also split
	/// on screen height. There, AreaPanelAdd stretches the list background vertically, and a
	/// divisor of 6 instead of 5 moves the lists nearer the centre.
	/// </summary>
	void InitShopUI(){
		int AdHeight = 20;
		int DownAdHeight = 20;
		int ButtonSize = 55;
		int PanelWidth = 240;
		int PanelHeight = 200;
		float PlayerInfoScale = 0.4f;
		float ItemListScale = 0.4f;
		float AreaPanelAdd = 0.0f;
		float ItemListXPos = 5.0f;
		float TabScale = 0.4f;
		float ButtonScale = 0.4f;
		
		//広告の大きさとボタンの大きさの計算
		if(Screen.width >= 800 && Screen.width < 960){
			AdHeight = 40;
			DownAdHeight = 40;
			PlayerInfoScale = 0.8f;
			TabScale = 0.7f;
			ItemListScale = 0.8f;
			PanelWidth = 480;
			PanelHeight = 400;
			ButtonScale = 0.8f;
			ButtonSize = 65;
		}
		else if(Screen.width >= 960 && Screen.width < 1024){
			AdHeight = 60;
			DownAdHeight = 60;
			PlayerInfoScale = 1.0f;
			TabScale = 1.0f;
			ItemListScale = 1.0f;
			PanelWidth = 600;
			PanelHeight = 500;
			if(Screen.height >= 640){
				ItemListXPos = 6.0f;
			}
			ButtonScale = 1.0f;
			ButtonSize = 90;
		}
		else if(Screen.width >= 1024 && Screen.width < 1280){
			AdHeight = 65;
			DownAdHeight = 65;
			PlayerInfoScale = 1.0f;
			TabScale = 1.0f;
			ItemListScale = 1.0f;
			PanelWidth = 600;
			if(Screen.height > 640 && Screen.height <= 720){
				PanelHeight = 550;
				AreaPanelAdd = 0.1f;
			}
			else if(Screen.height > 720){
				PanelHeight = 650;
				AreaPanelAdd = 0.3f;
				ItemListXPos = 6.0f;
			}
			else{
				PanelHeight = 500;
			}
			ButtonScale = 1.0f;
			ButtonSize = 95;
		}
		else if(Screen.width >= 1280 && Screen.width < 2048){
			AdHeight = 90;
			DownAdHeight = 90;
			PlayerInfoScale = 1.2f;
			TabScale = 1.2f;
			ItemListScale = 1.2f;
			PanelWidth = 720;
			PanelHeight = 600;
			ButtonScale = 1.2f;
			ButtonSize = 120;
		}
		else if(Screen.width >= 2048){
			AdHeight = 130;
			DownAdHeight = 130;
			PlayerInfoScale = 2.0f;
			TabScale = 2.0f;
			ItemListScale = 2.0f;
			PanelWidth = 1200;
			if(Screen.height > 1280 && Screen.height <= 1440){
				PanelHeight = 1100;
				AreaPanelAdd = 0.2f;
			}
			else if(Screen.height > 1440){
				PanelHeight = 1300;
				AreaPanelAdd = 0.6f;
				ItemListXPos = 6.0f;
			}
			else{
				PanelHeight = 1000;
			}
			ButtonScale = 2.0f;
			ButtonSize = 180;
		}
		
		// Ad strips span the full width and are pinned to the top and bottom edges by moving in
		// half their height. At 1280x720 each strip is 90 high, centred at y 315 and y -315.
		UI_UpAd.transform.localScale = new Vector3(Screen.width, AdHeight, 1.0f);
		UI_UpAd.transform.localPosition = new Vector3(0.0f,Screen.height / 2 - AdHeight/2,UI_UpAd.transform.localPosition.z);
		UI_DownAd.transform.localScale = new Vector3(Screen.width, DownAdHeight, 1.0f);
		UI_DownAd.transform.localPosition = new Vector3(0.0f, -Screen.height / 2 + DownAdHeight/2, UI_UpAd.transform.localPosition.z);
		
		UI_ItemListBackground.transform.localScale = new Vector3(ItemListScale, ItemListScale + AreaPanelAdd, 1.0f);
		// The background and all three list panels share the x value Screen.width / ItemListXPos,
		// for example 1280 / 5 = 256, so the tabbed panels overlap exactly.
		UI_ItemListBackground.transform.localPosition = new Vector3(Screen.width / ItemListXPos ,0.0f, UI_ItemListBackground.transform.localPosition.z);
		UI_ShopWeaponPanel.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		UI_ShopWeaponPanel.transform.localPosition = new Vector3(Screen.width / ItemListXPos, 0.0f, UI_ShopWeaponPanel.transform.localPosition.z);
		// clipRange is centre x, centre y, width and height. Each UIShopItemPanel gets the same
		// PanelHeight as its clip window.
		UI_ShopWeaponPanel.GetComponent<UIPanel>().clipRange = new Vector4(0.0f, 0.0f, PanelWidth, PanelHeight);
		UI_ShopWeaponPanel.GetComponent<UIShopItemPanel>().PanelHeight = PanelHeight;
		UI_ShopItemPanel.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		UI_ShopItemPanel.transform.localPosition = new Vector3(Screen.width / ItemListXPos, 0.0f, UI_ShopItemPanel.transform.localPosition.z);
		UI_ShopItemPanel.GetComponent<UIPanel>().clipRange = new Vector4(0.0f, 0.0f, PanelWidth, PanelHeight);
		UI_ShopItemPanel.GetComponent<UIShopItemPanel>().PanelHeight = PanelHeight;
		UI_ShopServicePanel.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		UI_ShopServicePanel.transform.localPosition = new Vector3(Screen.width / ItemListXPos, 0.0f, UI_ShopServicePanel.transform.localPosition.z);
		UI_ShopServicePanel.GetComponent<UIPanel>().clipRange = new Vector4(0.0f, 0.0f, PanelWidth, PanelHeight);
		UI_ShopServicePanel.GetComponent<UIShopItemPanel>().PanelHeight = PanelHeight;
		
		UI_PlayerInfo.transform.localScale = new Vector3(PlayerInfoScale, PlayerInfoScale, 1.0f);
		// This Vector3 has no z argument, so z becomes 0 instead of keeping the object's own z as
		// the other placements do.
		UI_PlayerInfo.transform.localPosition = new Vector3(-Screen.width * 2.5f / 8f, Screen.height * 2.5f / 8f);
		UI_ShopTab.transform.localScale = new Vector3(TabScale, TabScale, 1.0f);
		// Integer arithmetic truncates here. For example, a width of 1366 gives -(4098 / 10) =
		// -409.
		UI_ShopTab.transform.localPosition = new Vector3(-Screen.width * 3 / 10, -Screen.height / 10, UI_ShopTab.transform.localPosition.z);
		
		UI_ShopExitButton.transform.localScale = new Vector3(ButtonScale, ButtonScale, 1.0f);
		UI_ShopExitButton.transform.localPosition = new Vector3(-Screen.width * 3.5f / 10, -Screen.height * 3 / 8, UI_ShopExitButton.transform.localPosition.z);
	}
	
	/// <summary>
	/// Runs every frame. It first calls the inherited PopUpdate, then copies money, level and cash
	/// from PlayerInfo into both the map and shop labels, so purchases show without an explicit
	/// refresh. Escape, which is also the Android back key, sends the back or exit command that
	/// matches the current state.
	/// </summary>
	void Update(){
		PopUpdate();
		//ラベル更新
		UI_MoneyLab.text = "" + PlayerInfo.Instance().Money;
		UI_LevelLab.text = "Lv." + PlayerInfo.Instance().Level;
		UI_ShopMoneyLab.text = "@" + PlayerInfo.Instance().Money;
		UI_ShopLevelLab.text = "" + PlayerInfo.Instance().Level;
		// Cash appears only when IsCash is set; otherwise the label is cleared every frame.
		if(PlayerInfo.IsCash){
			UI_ShopCashLab.text = " $ " + PlayerInfo.Instance().Cash;
		}
		else{
			UI_ShopCashLab.text = "";
		}
		
		// 画面が出ているときの(BackButton)
		if(m_State == SCENE_MAP_SHOP){
			if (Input.GetKeyUp (KeyCode.Escape)){
				Message(null, MUIMessage.UICommand.UI_COMMAND_MAP_SHOP_BACK, "");
			}
		}
		else if(m_State == SCENE_MAP_DETAIL){
			if (Input.GetKeyUp (KeyCode.Escape)){
				Message(null, MUIMessage.UICommand.UI_COMMAND_MAP_DETAIL_BACK, "");
			}			
		}
		else if(m_State == SCENE_MAP_MAP){
			if (Input.GetKeyUp (KeyCode.Escape)){
				Message(null, MUIMessage.UICommand.UI_COMMAND_MAP_EXIT, "");
			}			
		}
	}
	
	/// <summary>
	/// Applies the side effects for the entering state and writes m_State last, so every check here
	/// reads the previous state. Each state shows its teaching lesson (1 for map, 3 for detail, 2
	/// for shop) unless m_IsTeaching marks that lesson done.
	/// </summary>
	public override void SetState(int aNextState){
		if(aNextState == SCENE_MAP_MAP){
			// Returning from detail skips this reset because the detail shrink tween is still
			// running, and CancelDetailPop hides that panel when it ends. Coming from the shop or
			// from Start, the map is shown and both pop-up panels are hidden.
			if(m_State != SCENE_MAP_DETAIL){
				UI_MapPanel.SetActiveRecursively(true);
				TweenTransform tween = UI_DetailAreaPanel.GetComponent<TweenTransform>();
				tween.StopAllCoroutines();
				UI_DetailAreaPanel.SetActiveRecursively(false);
				UI_ShopPanel.SetActiveRecursively(false);
			}
			if(PlayerInfo.Instance().m_IsTeaching[1] == true){
				UI_TeachingPanel.SetActiveRecursively(false);
			}
			else{
				UI_TeachingPanel.SetActiveRecursively(true);
				UI_TeachingPanel.GetComponentInChildren<UITeaching>().SetLesson(1, true, false);
			}
		}
		else if(aNextState == SCENE_MAP_DETAIL){
			if(PlayerInfo.Instance().m_IsTeaching[3] == true){
				UI_TeachingPanel.SetActiveRecursively(false);
			}
			else{
				UI_TeachingPanel.SetActiveRecursively(true);
				UI_TeachingPanel.GetComponentInChildren<UITeaching>().SetLesson(3, true, false);
			}
		}
		else if(aNextState == SCENE_MAP_SHOP){
			if(PlayerInfo.Instance().m_IsTeaching[2] == true){
				UI_TeachingPanel.SetActiveRecursively(false);
			}
			else{
				UI_TeachingPanel.SetActiveRecursively(true);
				UI_TeachingPanel.GetComponentInChildren<UITeaching>().SetLesson(2, true, false);
			}
			 
			// The panel is activated and its tabs reset before the tween starts. It then slides
			// from 1.5 screen widths to the right back to x 0 over 0.3 seconds, at z -2.
			UI_ShopPanel.SetActiveRecursively(true);
			UI_ShopPanel.GetComponentInChildren<UIShopTab>().InitTab();
			if( m_ShopTween == null){
				// Added only on the first entry; later entries reuse it and overwrite its settings
				// below.
				m_ShopTween = UI_ShopPanel.AddComponent<TweenPosition>();
			}
			// Play(true) followed by Reset restarts the tween forward from its beginning, and the
			// new from, to and duration then drive it. Clearing eventReceiver and callWhenFinished
			// removes the CancelShopPanel callback set by the back command, so the slide-in does
			// not close the shop.
			m_ShopTween.enabled = true;
			m_ShopTween.Play(true);
			m_ShopTween.Reset();
			m_ShopTween.duration = 0.3f;
			m_ShopTween.from = new Vector3(Screen.width * 1.5f, 0.0f, -2.0f);
			m_ShopTween.to = new Vector3(0.0f, 0.0f, -2.0f);
			m_ShopTween.eventReceiver = null;
			m_ShopTween.callWhenFinished = "";
		}
		
		m_State = aNextState;
	}
	//メッセージをうけとるとキャストしてから処理する。
	public override void Message(GameObject aObj, MUIMessage.UICommand aCommand, string aData){
		if(aCommand == MUIMessage.UICommand.UI_COMMAND_MAP_DETAIL_OK){
			//Touchされたポイントから次のシーンを決める
			int index = System.Convert.ToInt32(aData);
			// Holding at least one of item 6 skips EntryHuntingArea entirely. Otherwise the result
			// decides: 0 enters the area, -1 and -2 show the messages below, and any other value
			// does nothing.
			if(PlayerInfo.Instance().GetItemCount(6) > 0){
				PlayerInfo.Instance().WriteData();
				PlayerInfo.Instance().HuntingGround = index;

				// The scene build index is the area index plus 3, so area 2 loads scene 5.
				Application.LoadLevel(index + 3);
			}
			else{
				int result = PlayerInfo.Instance().EntryHuntingArea(PlayerInfo.Instance().GetHuntingArea()[index]);
				if( result == 0){
					PlayerInfo.Instance().WriteData();
					PlayerInfo.Instance().HuntingGround = index;
					
					Application.LoadLevel(index + 3);
				}
				else if(result == -1){
					//お金が足りない
					Pop(SceneManager.PopInfo[0][PlayerInfo.Instance().PlayerLanguage], 1.5f);
				}
				else if(result == -2){
					//レベルが足りない
					Pop(SceneManager.PopInfo[1][PlayerInfo.Instance().PlayerLanguage], 1.5f);
				}
			}
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_MAP_DETAIL){
			//Detailのポップアップ
			int index = System.Convert.ToInt32(aData);
			UI_DetailAreaPanel.SetActiveRecursively(true);
			// Gives the OK button the same index string so UI_COMMAND_MAP_DETAIL_OK knows the
			// chosen area. This lookup works only because the panel was activated on the line
			// before.
			GameObject.Find("DetailOkButton").GetComponent<MUIMessage>().commandData = aData;			
			TweenTransform tween = UI_DetailAreaPanel.GetComponent<TweenTransform>();
			// Restarts the pop-in from the zero-scale helper to the full-size helper. Clearing the
			// receiver drops any CancelDetailPop callback left from an earlier close, which would
			// otherwise hide the panel when the tween ends.
			tween.Play(true);
			tween.Reset();
			tween.from = m_TweenFrom.transform;
			tween.to = m_TweenTarget.transform;
			tween.eventReceiver = null;
			tween.callWhenFinished = "";
			GameObject.Find("DetailName").GetComponent<UILabel>().text = "" + HuntingAreaInfo.GetName(index);
			GameObject.Find("AreaCost").GetComponent<UILabel>().text = "" + PlayerInfo.Instance().GetHuntingArea()[index].Cost;
			GameObject.Find("AreaLv").GetComponent<UILabel>().text = "" + PlayerInfo.Instance().GetHuntingArea()[index].Level;
			GameObject.Find("AreaRang").GetComponent<UILabel>().text = "" + PlayerInfo.Instance().GetHuntingArea()[index].Rang;
			// The sprite name is built from the index, so area 4 shows MapArea4 and the atlas
			// needs one sprite per area.
			GameObject.Find("AreaView").GetComponent<UISprite>().spriteName = "MapArea" + index;
			SetState(SCENE_MAP_DETAIL);
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_MAP_DETAIL_BACK){
			// Reverses the pop-in and registers CancelDetailPop so the panel is deactivated only
			// after it has shrunk. SetState then sees the detail state and leaves the panel active
			// while it animates.
			TweenTransform tween = UI_DetailAreaPanel.GetComponent<TweenTransform>();
			tween.Play(true);
			tween.Reset();
			tween.from = m_TweenTarget.transform;
			tween.to = m_TweenFrom.transform;
			tween.eventReceiver = this.gameObject;
			tween.callWhenFinished = "CancelDetailPop";
			SetState(SCENE_MAP_MAP);
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_MAP_COMPOUND){
			Pop(SceneManager.PopInfo[7][PlayerInfo.Instance().PlayerLanguage], 1.5f);
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_MAP_SHOP){
			//ショップパネルのポップアップ
			SetState(SCENE_MAP_SHOP);
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_MAP_SHOP_WEAPON){
			//武器の一覧
			UI_ShopPanel.GetComponentInChildren<UIShopTab>().setState(UIShopTab.SHOP_STATE.WEAPON);
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_MAP_SHOP_ITEM){
			//アイテムの一覧			
			UI_ShopPanel.GetComponentInChildren<UIShopTab>().setState(UIShopTab.SHOP_STATE.ITEM);
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_MAP_SHOP_SERVICE){
			//サービスの一覧			
			UI_ShopPanel.GetComponentInChildren<UIShopTab>().setState(UIShopTab.SHOP_STATE.SERVICE);
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_MAP_SHOP_BUY_WEAPON){
			//武器を買う
			int index = System.Convert.ToInt32(aData);
			Weapon w = PlayerInfo.Instance().GetWeapon(index);
			int result = PlayerInfo.Instance().BuyWeapon(w);
			// The tab is refreshed before the result is checked, so the list updates either way;
			// the data is also saved even when the purchase fails.
			UI_ShopTab.GetComponent<UIShopTab>().Refresh();
			if(result == -1){
				if(w.IsCash){
					//cashが足りない
					Pop(SceneManager.PopInfo[2][PlayerInfo.Instance().PlayerLanguage], 1.5f);
					// A cash shortfall also switches the shop to the service tab through a
					// recursive Message call.
					Message(null, MUIMessage.UICommand.UI_COMMAND_MAP_SHOP_SERVICE, "");
				}
				else{
					//お金がたりない		
					Pop(SceneManager.PopInfo[0][PlayerInfo.Instance().PlayerLanguage], 1.5f);
				}
			}
			PlayerInfo.Instance().WriteData();
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_MAP_SHOP_EQUIP){
			//武器を装備する
			int index = System.Convert.ToInt32(aData);
			PlayerInfo.Instance().SetCurrentWeapon(index);
			UI_ShopTab.GetComponent<UIShopTab>().Refresh();
			PlayerInfo.Instance().WriteData();
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_MAP_SHOP_BUY_ITEM){
			//アイテムを買う
			int index = System.Convert.ToInt32(aData);
			ShopItem s = PlayerInfo.Instance().GetItem(index);
			int result = PlayerInfo.Instance().BuyItem(s);
			UI_ShopTab.GetComponent<UIShopTab>().Refresh();
			if(result == -1){
				if(s.IsCash){
					//cashが足りない
					Pop(SceneManager.PopInfo[2][PlayerInfo.Instance().PlayerLanguage], 1.5f);
					Message(null, MUIMessage.UICommand.UI_COMMAND_MAP_SHOP_SERVICE, "");
				}
				else{
					//お金がたりない		
					Pop(SceneManager.PopInfo[0][PlayerInfo.Instance().PlayerLanguage], 1.5f);
				}
			}
			else if(result == -3){
				//個数の限界いっぱい
				Pop(SceneManager.PopInfo[3][PlayerInfo.Instance().PlayerLanguage], 1.5f);
			}
			PlayerInfo.Instance().WriteData();
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_MAP_SHOP_BUY_SERVICE){
			//サービスを受ける
			int index = System.Convert.ToInt32(aData);
			// Only service index 1 acts, and only without IsIAP. It opens the AdColony rewarded
			// video, whose outcome arrives in OnV4VCResult.
			if(!PlayerInfo.IsIAP){
				if(index == 1){
					
					AdColony.OfferV4VC(false);
					
				}
			}
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_MAP_SHOP_BACK){
			// Slides the shop out to 1.5 screen widths to the right. When the tween finishes,
			// CancelShopPanel calls SetState(SCENE_MAP_MAP), which hides the shop because the
			// previous state is not detail. This command needs m_ShopTween to have been created by
			// an earlier shop entry.
			m_ShopTween.enabled = true;
			m_ShopTween.Play(true);
			m_ShopTween.Reset();
			m_ShopTween.duration = 0.3f;
			m_ShopTween.from = new Vector3(0.0f, 0.0f, -2.0f);
			m_ShopTween.to = new Vector3(Screen.width * 1.5f, 0.0f, -2.0f);
			m_ShopTween.eventReceiver = this.gameObject;
			m_ShopTween.callWhenFinished = "CancelShopPanel";
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_TRAINING_NEXT){
			// チュートリアルクリア
			UITeaching t = UI_TeachingPanel.GetComponentInChildren<UITeaching>();
			// Next returns false after the last step. The lesson is then hidden and marked done in
			// m_IsTeaching, so SetState will not show it again.
			if(t.Next() == false){
				UI_TeachingPanel.SetActiveRecursively(false);
				PlayerInfo.Instance().m_IsTeaching[t.GetLesson()] = true;
			}
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_TRAINING_EXIT){
			// チュートリアルを強制終了
			UITeaching t = UI_TeachingPanel.GetComponentInChildren<UITeaching>();
			UI_TeachingPanel.SetActiveRecursively(false);
			// Skipping marks the lesson done exactly as finishing it does.
			PlayerInfo.Instance().m_IsTeaching[t.GetLesson()] = true;
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_MAP_EXIT){
			// Loads build index 1, which is the same target whether reached from the button or
			// from Escape on the map.
			Application.LoadLevel(1);
		}
		
	}

	/// <summary>
	/// Invoked by name as the detail tween's finish callback, so renaming it breaks the close
	/// animation.
	/// </summary>
	public void CancelDetailPop(){
		UI_DetailAreaPanel.SetActiveRecursively(false);
	}
	/// <summary>
	/// Invoked by name when the shop slide-out finishes, and it returns the scene to the map state.
	/// </summary>
	public void CancelShopPanel(){
		SetState(SCENE_MAP_MAP);
	}

	
	/*--------------------------------------課金処理--------------------------------------*/
	private void purchaseFailed(string error) {
		Debug.Log( "Shop failed with error: " + error );
		Pop(SceneManager.PopInfo[6][PlayerInfo.Instance().PlayerLanguage], 1.5f);
	}
	
	private void purchaseCancelled(string error) {
		Debug.Log( "Shop cancelled with error: " + error );
		Pop(SceneManager.PopInfo[6][PlayerInfo.Instance().PlayerLanguage], 1.5f);
	}

	/// <summary>
	/// Adds cash by product id: 100cash adds 100, 600cash adds 600, and any other identifier adds
	/// 1300. The new total is then saved.
	/// </summary>
	private void purchaseSuccessful(string productIdentifier, string receipt, int quantity) {
		Debug.Log( "purchased product: " + productIdentifier + ", quantity: " + quantity );
		if(productIdentifier.Equals("100cash")){
			PlayerInfo.Instance().Cash += 100;
			Pop(SceneManager.PopInfo[5][PlayerInfo.Instance().PlayerLanguage] + " +100", 1.5f);
		}
		else if(productIdentifier.Equals("600cash")){
			PlayerInfo.Instance().Cash += 600;
			Pop(SceneManager.PopInfo[5][PlayerInfo.Instance().PlayerLanguage] + " +600", 1.5f);
		}
		else{
			PlayerInfo.Instance().Cash += 1300;
			Pop(SceneManager.PopInfo[5][PlayerInfo.Instance().PlayerLanguage] + " +1300", 1.5f);
		}
		PlayerInfo.Instance().WriteData();
	}

	/// <summary>
	/// Adds the reward amount only on success, but writes the data in both cases.
	/// </summary>
	private void OnV4VCResult(bool success, string name, int amount){
		if(success){
			PlayerInfo.Instance().Cash += amount;
			Pop(SceneManager.PopInfo[5][PlayerInfo.Instance().PlayerLanguage] + " +" + amount, 1.5f);
		}
		else{
			Debug.LogWarning("V4VC FAILED!");
		}
		PlayerInfo.Instance().WriteData();
	}

	/// <summary>
	/// Loops the map clip only when sound is enabled and the object has an audio source; otherwise
	/// nothing plays.
	/// </summary>
	public void PlayBackgroundMusic(){
		if(PlayerInfo.Sound && audio != null)
		{
			audio.loop = true;
			audio.clip = MapBackgroundMusic;
			audio.Play();
			
		}
	}
}
