/*
 * Runs one timed hunting round. It builds the level from per-level tables, spawns and refills
 * prey, tracks money and time, and drives the HUD through five states. Start looks up the UI
 * objects by name, sizes them in InitUI and enters the loading state, whose SetState branch starts
 * the LoadScene coroutine; that coroutine places the light, marker points, prey, terrain and
 * player, then switches to the normal state. From then on Update counts down the clock, keeps the
 * HUD in step with the player and calls UpdateDragon, while button presses arrive through Message
 * and change state with SetState. Kills come back through the AIController.onIsDead callback into
 * KillDinosaur, which pays money and plays the kill banner.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HuntingScene : SceneManager {

	/// <summary>
	/// State ids passed to SetState and stored in m_State. LOADING lasts until LoadScene finishes,
	/// NORMAL and AIM are the two states in which the round clock runs, HELP shows the teaching
	/// panel on request, and RESULT ends the round.
	/// </summary>
	public const int SCENE_HUNTING_LOADING = 0;
	public const int SCENE_HUNTING_NORMAL = 1;
	public const int SCENE_HUNTING_AIM = 2;
	public const int SCENE_HUNTING_HELP = 3;
	public const int SCENE_HUNTING_RESULT = 4;

	/// <summary>
	/// Hunting ground index copied from PlayerInfo in Start. It picks the row of every Res table,
	/// DragonProbability and SceneBaseTime, and the result grade thresholds, so it has to be 0 to 3
	/// because each table has four rows.
	/// </summary>
	int m_Level;

	public UITexture m_Crosshair;
	public UITexture m_Sinpe;
	public UITexture m_Sinpe_bg_l;
	public UITexture m_Sinpe_bg_r;

	/// <summary>
	/// Seconds left in the round. LoadScene sets it, bag item 0 raises it, and Update lowers it
	/// only in NORMAL or AIM; the round ends when it reaches zero.
	/// </summary>
	float m_SceneTime;

	/// <summary>
	/// One string per level for the directional light's rotation. LoadScene splits it on
	/// whitespace, passes the tokens to vp_ComponentPreset.ArgsToVector3 and rotates the light by
	/// the result.
	/// </summary>
	private static string[] ResDirectLight = new string[]{"qua 64.71 209.0 280.8",
															"qua 60.35 230.13 274.05",
															"qua 30.32 257.4 324.0",
															"qua 35.04 321.04 348.78"
														  };

	/// <summary>
	/// Per level, a pair of Resources paths: element 0 is the terrain prefab and element 1 its
	/// ornament prefab, both instantiated at the world origin.
	/// </summary>
	public static string[][] ResTerrainPrefab = new string[][]{new string[]{"World/BasinTerrain",
																			"World/TrainingOrnament"},
															  new string[]{"World/DesertTerrain",
																		   "World/DesertOrnament"},
															  new string[]{"World/BasinTerrain",
																		   "World/BasinOrnament"},
															  new string[]{"World/JungleTerrain",
																		   "World/JungleOrnament"}
															 };

	/// <summary>
	/// Cluster points per level, parsed like ResDirectLight. The first prey appear around them and
	/// later prey are sent toward them. Each row needs at least one entry, because LoadScene and
	/// UpdateDragon index a randomly chosen element.
	/// </summary>
	public static string[][] ResClusterPos = new string[][]{new string[]{"pos 418.11 1.2 320.0"},
															new string[]{"pos 924.67 3.0 1639.5",
																		 "pos 1120.55 4.5 1436.35"},
															new string[]{"pos 1054.3 11.9 771.7",
																		 "pos 1089.8 4.5 625.3"},
															new string[]{"pos 767.3 2.5 1183.5",
																		 "pos 520 5.5 655.1"}
														   };

	/// <summary>
	/// Flee points per level; one is picked at random as each prey's FleeTargetPoint.
	/// </summary>
	public static string[][] ResFleePos = new string[][]{new string[]{"pos 381.75 1.0 44.5",
																	  "pos 906.1 3.5 920.0"},
														 new string[]{"pos 1073.76 4.0 915.33",
																	  "pos 621.11 32.0 1455.32"},
														 new string[]{"pos 1076.4 6.8 527.5",
																	  "pos 906.1 3.5 920.0"},
														 new string[]{"pos 859.5 15.6 460.6",
																	  "pos 169.6 0.5 1016.3"}
													    };

	/// <summary>
	/// Spawn points per level, used only by UpdateDragon for prey created after loading.
	/// </summary>
	public static string[][] ResSpawnPos = new string[][]{new string[]{"pos 627.9 6.7 357.3"},
														  new string[]{"pos 672.20 10.66 1209.08",
																	   "pos 1362.8 17.22 1530.4",
																	   "pos 728.21 25.20 1780.04"},
														  new string[]{"pos 692.2 12.7 819.1",
																	   "pos 837.5 3.08 428.2"},
														  new string[]{"pos 467.1 9.0 280.0",
																	   "pos 551.7 9.0 1766.8"}
														 };

	/// <summary>
	/// Player start per level: element 0 is the position and element 1 the Euler angles passed to
	/// Quaternion.Euler.
	/// </summary>
	public static string[][] ResPlayerPos = new string[][]{new string[]{"pos 404.26 13.3 450.0",
																		"qua 0 174.4 0"},
														   new string[]{"pos 1030.39 12.0 1845.81",
																		"qua 0 188.23 0"},
														   new string[]{"pos 1232.59 48.5 835.2",
																		"qua 0 248.6 0"},
														   new string[]{"pos 873.2 31.0 864.6",
																		"qua 0 270.6 0"},
														  };

	/// <summary>
	/// Prey prefab paths per level. RandomDragon draws from these, using the matching row of
	/// DragonProbability as weights.
	/// </summary>
	public static string[][] ResDragonPrefab = new string[][]{new string[]{"Prey/BeginningPrefab",
																		   "Prey/Beginning2Prefab",
																		   "Prey/AllosaurusPrefab"},
															  new string[]{"Prey/StegosaurusPrefab",
																		   "Prey/BeginningPrefab",
																		   "Prey/Beginning2Prefab",
																		   "Prey/Stegosaurus3Prefab"},
															  new string[]{"Prey/TriceratopsPrefab",
																		   "Prey/Stegosaurus2Prefab",
																		   "Prey/Allosaurus2Prefab",
																		   "Prey/SpecialPrefab"},
															  new string[]{"Prey/Triceratops2Prefab",
																		   "Prey/Stegosaurus3Prefab",
																		   "Prey/Beginning3Prefab",
																		   "Prey/Allosaurus3Prefab",
																		   "Prey/Special2Prefab"}
															 };

	/// <summary>
	/// Relative weights, not probabilities. They need not sum to 1, but each row must be as long as
	/// its ResDragonPrefab row or RandomDragon returns an empty path. For level 0 the weights 4,
	/// 0.1 and 1.5 give the first prefab about 4 / 5.6, roughly 71 percent, of draws.
	/// </summary>
	public static float[][] DragonProbability = new float[][]{new float[]{4f,
																		 0.1f,
																		 1.5f
																		},
															  new float[]{4f,
																		 2f,
																		 0.1f,
																		 0.05f
																		},
															  new float[]{4f,
																		 0.5f,
																		 2f,
																		 0.5f
																		},
															  new float[]{3f,
																		 0.5f,
																		 4f,
																		 5f,
																		 0.5f
																		}
															 };

	/// <summary>
	/// Round length in seconds per level. LoadScene adds 30 to it when the player owns item 1.
	/// </summary>
	public static float[] SceneBaseTime = new float[]{120.0f,
													  180.0f,
													  205.0f,
													  240.0f};

	/// <summary>
	/// Both accessors read and write m_SceneTime directly, so Update and the bag item change the
	/// same clock.
	/// </summary>
	public float SceneTime {
		get {
			return m_SceneTime;
		}
		set {
			m_SceneTime = value;
		}
	}

	#region logic
	/// <summary>
	/// Created in LoadScene; m_Player stays null until then. SetState for NORMAL, AIM, HELP and
	/// RESULT, Message and Update past its loading check all dereference it, so they only work
	/// after loading.
	/// </summary>
	GameObject m_PlayerObj;
	Player m_Player;


	#endregion
	#region UI

	GameObject UI_LoadingPanel;
	GameObject UI_NormalPanel;
	GameObject UI_BagPanel;
	GameObject UI_ResultPanel;
	GameObject UI_MenuPanel;
	public GameObject UI_TeachingPanel;

	//RadarPanel
	bool is_Radar;
	GameObject UI_RadarPanel;

	//Cross
	GameObject UI_Cross;

	//Button
	GameObject UI_AimButton;
	GameObject UI_BagButton;
	GameObject UI_FireButton;

	/// <summary>
	/// Set in Start when the player owns item 3; when false, entering AIM hides the stable button.
	/// </summary>
	bool is_StableButton;
	GameObject UI_StableButton;

	//Aim
	GameObject UI_AimPanel;
	GameObject UI_Snipe;
	GameObject UI_SnipeLB;
	GameObject UI_SnipeRB;

	GameObject m_DirectLight;

	GameObject[] m_Cluster;
	GameObject[] m_Flee;
	GameObject[] m_Spawn;

	GameObject[] m_DragonPrefab;
	
	/// <summary>
	/// Set in Start when the player owns item 4; when false, entering AIM hides the distance label.
	/// </summary>
	bool is_AimDis;
	GameObject UI_AimDis;
	GameObject UI_KillDis;
	/// <summary>
	/// Seconds the kill banner stays in view. KillDinosaur sets it to 1.5 and Update counts it down
	/// before the banner slides out.
	/// </summary>
	float m_KillDisTime;

	/// <summary>
	/// Set in Start when the player owns item 5 and gates the combo banner in Update; KillDinosaur
	/// checks the item count itself for its bonus.
	/// </summary>
	bool is_Combo;
	GameObject UI_ComboDis;
	float m_ComboDisTime;

	/// <summary>
	/// Countdown to the next refill spawn in UpdateDragon. It starts at 0 and is reset to 9, 10 or
	/// 11 seconds after each spawn.
	/// </summary>
	float m_SpawnTime;
	int m_SpawnCount;

	GameObject UI_Clip;

	GameObject UI_Money;
	GameObject UI_Time;

	GameObject UI_Menu;

	#endregion

	public AudioClip HuntingBackgroundMusic;

	#region Dragon
	/// <summary>
	/// Prey created by this scene. UpdateDragon drops destroyed entries before counting them.
	/// </summary>
	public List<GameObject> m_Dragon;
	#endregion

	// Use this for initialization
	void Start () {

		// Every lookup uses GameObject.Find, which only returns active objects. Each named object
		// must therefore exist and be active when the scene starts, or InitUI and SetState fail on
		// a null reference.
		SetPop (GameObject.Find ("PopPanel"));

		UI_TeachingPanel = GameObject.Find("TeachingPanel");

		UI_LoadingPanel = GameObject.Find ("LoadingPanel");

		UI_NormalPanel = GameObject.Find ("NormalPanel");

		UI_BagPanel = GameObject.Find ("BagPanel");

		UI_ResultPanel = GameObject.Find ("ResultPanel");

		UI_MenuPanel = GameObject.Find ("MenuPanel");

		UI_RadarPanel = GameObject.Find ("RadarPanel");

		UI_AimPanel = GameObject.Find ("AimPanel");

		UI_AimButton = GameObject.Find("AimButton");
		UI_BagButton = GameObject.Find("BagButton");
		UI_StableButton = GameObject.Find("StableButton");
		UI_FireButton = GameObject.Find("FireButton");

		UI_Clip = GameObject.Find("Clips");

		UI_Cross = GameObject.Find("CrossTexture");

		UI_Snipe = GameObject.Find("SnipeTexture");
		UI_SnipeLB = GameObject.Find("SnipeLBTexture");
		UI_SnipeRB = GameObject.Find ("SnipeRBTexture");

		UI_Money = GameObject.Find("Money");
		UI_Time = GameObject.Find("Time");
		UI_Menu = GameObject.Find("MenuButton");

		UI_AimDis = GameObject.Find("DistanceLab");
		UI_KillDis = GameObject.Find("KillDis");
		UI_ComboDis = GameObject.Find ("ComboDis");

		// Runs after the lookups because it scales and moves the objects they return, and before
		// SetState hides the panels that contain some of them.
		InitUI ();

		// Read before SetState starts LoadScene, which indexes every level table by it.
		m_Level = PlayerInfo.Instance ().HuntingGround;

		// Item counts are read once here; items bought or used later in the round do not change
		// these three flags.
		if (PlayerInfo.Instance ().GetItemCount (3) > 0) {
			is_StableButton = true;
		}

		if (PlayerInfo.Instance ().GetItemCount (4) > 0) {
			is_AimDis = true;
		}

		if (PlayerInfo.Instance ().GetItemCount (5) > 0) {
			is_Combo = true;
		}

		// Entering LOADING hides the other panels and starts LoadScene. Update returns early while
		// m_State is LOADING.
		SetState (SCENE_HUNTING_LOADING);
	}

	/// <summary>
	/// Scales and places HUD widgets with one factor chosen by screen width. Below 800 the factor
	/// stays 0.4, 800 to 959 uses 0.8, 960 to 1279 uses 1.0, 1280 to 2047 uses 1.2, and 2048 or
	/// more uses 2.0. Positions put each widget's edge on the screen edge. On a 1280 by 720 screen
	/// the factor is 1.2, the time label sits at y = 360 - 70 * 1.2 / 2 = 318 and the menu button
	/// at x = (int)(-640 + 135.6) = -504. Screen.width / 2 is integer division.
	/// </summary>
	void InitUI ()
	{
		float tTimeRatio = 0.4f;
		float tMenuRatio = 0.4f;
		float tMoneyRatio = 0.4f;
		int tTimeX = 0;
		int tTimeY = (int) (Screen.height / 2 - 70f * tTimeRatio / 2);
		int tMenuX = (int) (-Screen.width / 2 + 226f * tMenuRatio / 2);
		int tMenuY = (int) (Screen.height / 2 - 70f * tMenuRatio / 2);
		int tMoneyX = (int) (Screen.width / 2 - 283f * tMoneyRatio / 2);
		int tMoneyY = (int) (Screen.height / 2 - 66f * tMoneyRatio / 2);

		float tAimButtonRatio = 0.4f;
		float tBagButtonRatio = 0.4f;
		float tStableButtonRatio = 0.4f;
		float tFireButtonRatio = 0.4f;
		int tAimButtonX = (int) (-Screen.width / 2 + 100f * tAimButtonRatio / 2);
		int tAimButtonY = 0;
		int tBagButtonX = (int) (Screen.width / 2 - 100f * tBagButtonRatio / 2);
		int tBagButtonY = 0;
		int tStableButtonX = (int) (-Screen.width / 2 + 200f * tStableButtonRatio / 2);
		int tStableButtonY = (int) (-Screen.height / 2 + 200f * tStableButtonRatio / 2);
		int tFireButtonX = (int) (Screen.width / 2 - 200f * tFireButtonRatio / 2);
		int tFireButtonY = (int) (-Screen.height / 2 + 200f * tFireButtonRatio / 2);

		float tBagPanelRatio = 0.4f;
		float tResultPanelRatio = 0.4f;
		float tKillDisRatio = 0.4f;
		float tComboDisRatio = 0.4f;

		// Each branch sets all eleven ratios to one value. The width ranges do not overlap, so at
		// most one branch runs.
		if (Screen.width >= 800 && Screen.width < 960) {
		
			tTimeRatio = 0.8f;
			tMenuRatio = 0.8f;
			tMoneyRatio = 0.8f;

			tAimButtonRatio = 0.8f;
			tBagButtonRatio = 0.8f;
			tStableButtonRatio = 0.8f;
			tFireButtonRatio = 0.8f;

			tBagPanelRatio = 0.8f;
			tResultPanelRatio = 0.8f;
			tKillDisRatio = 0.8f;
			tComboDisRatio = 0.8f;
		} else if (Screen.width >= 960 && Screen.width < 1024) {
		
			tTimeRatio = 1.0f;
			tMenuRatio = 1.0f;
			tMoneyRatio = 1.0f;

			tAimButtonRatio = 1.0f;
			tBagButtonRatio = 1.0f;
			tStableButtonRatio = 1.0f;
			tFireButtonRatio = 1.0f;

			tBagPanelRatio = 1.0f;
			tResultPanelRatio = 1.0f;
			tKillDisRatio = 1.0f;
			tComboDisRatio = 1.0f;
		} else if (Screen.width >= 1024 && Screen.width < 1280) {
		
			tTimeRatio = 1.0f;
			tMenuRatio = 1.0f;
			tMoneyRatio = 1.0f;

			tAimButtonRatio = 1.0f;
			tBagButtonRatio = 1.0f;
			tStableButtonRatio = 1.0f;
			tFireButtonRatio = 1.0f;

			tBagPanelRatio = 1.0f;
			tResultPanelRatio = 1.0f;
			tKillDisRatio = 1.0f;
			tComboDisRatio = 1.0f;
		} else if (Screen.width >= 1280 && Screen.width < 2048) {
		
			tTimeRatio = 1.2f;
			tMenuRatio = 1.2f;
			tMoneyRatio = 1.2f;

			tAimButtonRatio = 1.2f;
			tBagButtonRatio = 1.2f;
			tStableButtonRatio = 1.2f;
			tFireButtonRatio = 1.2f;

			tBagPanelRatio = 1.2f;
			tResultPanelRatio = 1.2f;
			tKillDisRatio = 1.2f;
			tComboDisRatio = 1.2f;
		} else if (Screen.width >= 2048) {
		
			tTimeRatio = 2.0f;
			tMenuRatio = 2.0f;
			tMoneyRatio = 2.0f;

			tAimButtonRatio = 2.0f;
			tBagButtonRatio = 2.0f;
			tStableButtonRatio = 2.0f;
			tFireButtonRatio = 2.0f;

			tBagPanelRatio = 2.0f;
			tResultPanelRatio = 2.0f;
			tKillDisRatio = 2.0f;
			tComboDisRatio = 2.0f;
		}

		// Crosshair size is 42 units times the button factor, for example 50.4 at factor 1.2.
		UI_Cross.GetComponent<UITexture>().transform.localScale = new Vector3 (42f * tAimButtonRatio, 42f * tAimButtonRatio, 0f);

		tTimeX = 0;
		tTimeY = (int) (Screen.height / 2 - 70f * tTimeRatio / 2);

		UI_Time.transform.localScale = new Vector3 (tTimeRatio, tTimeRatio, 1f);
		UI_Time.transform.localPosition = new Vector3 (tTimeX, tTimeY, UI_Time.transform.localPosition.z);

		tMenuX = (int) (-Screen.width / 2 + 226f * tMenuRatio / 2);
		tMenuY = (int) (Screen.height / 2 - 70f * tMenuRatio / 2);

		UI_Menu.transform.localScale = new Vector3 (tMenuRatio, tMenuRatio, 1f);
		UI_Menu.transform.localPosition = new Vector3 (tMenuX, tMenuY, UI_Menu.transform.localPosition.z);

		tMoneyX = (int) (Screen.width / 2 - 283f * tMoneyRatio / 2);
		tMoneyY = (int) (Screen.height / 2 - 66f * tMoneyRatio / 2);

		UI_Money.transform.localScale = new Vector3 (tMoneyRatio, tMoneyRatio, 1f);
		UI_Money.transform.localPosition = new Vector3 (tMoneyX, tMoneyY, UI_Money.transform.localPosition.z);

		tAimButtonX = (int) (-Screen.width / 2 + 100f * tAimButtonRatio / 2);
		tAimButtonY = 0;

		UI_AimButton.transform.localScale = new Vector3 (tAimButtonRatio, tAimButtonRatio, 1f);
		UI_AimButton.transform.localPosition = new Vector3 (tAimButtonX, tAimButtonY, UI_AimButton.transform.localPosition.z);

		tBagButtonX = (int) (Screen.width / 2 - 100f * tBagButtonRatio / 2);
		tBagButtonY = 0;

		UI_BagButton.transform.localScale = new Vector3 (tBagButtonRatio, tBagButtonRatio, 1f);
		UI_BagButton.transform.localPosition = new Vector3 (tBagButtonX, tBagButtonY, UI_BagButton.transform.localPosition.z);

		tStableButtonX = (int) (-Screen.width / 2 + 200f * tStableButtonRatio / 2);
		tStableButtonY = (int) (-Screen.height / 2 + 200f * tStableButtonRatio / 2);

		UI_StableButton.transform.localScale = new Vector3 (tStableButtonRatio, tStableButtonRatio, 1f);
		UI_StableButton.transform.localPosition = new Vector3 (tStableButtonX, tStableButtonY, UI_StableButton.transform.localPosition.z);

		// Position uses tStableButtonRatio while scale uses tFireButtonRatio; every branch above
		// gives both the same value.
		tFireButtonX = (int) (Screen.width / 2 - 200f * tStableButtonRatio / 2);
		tFireButtonY = (int) (-Screen.height / 2 + 200f * tStableButtonRatio / 2);

		UI_FireButton.transform.localScale = new Vector3 (tFireButtonRatio, tFireButtonRatio, 1f);
		UI_FireButton.transform.localPosition = new Vector3 (tFireButtonX, tFireButtonY, UI_FireButton.transform.localPosition.z);

		UI_Clip.transform.localScale = new Vector3 (tStableButtonRatio, tStableButtonRatio, 1f);
		// The clip display sits half a button width (200 * ratio / 2) left of the fire button, at
		// the same height. With no z argument, its z becomes 0.
		UI_Clip.transform.localPosition = new Vector3 (tFireButtonX - 200f * tStableButtonRatio / 2, tFireButtonY);

		// The distance label is scaled by 32 times the factor and placed three eighths of the
		// screen height below centre.
		UI_AimDis.transform.localScale = new Vector3(32f * tStableButtonRatio, 32f * tStableButtonRatio, 1f);
		UI_AimDis.transform.localPosition = new Vector3(0f, -Screen.height * 1.5f / 4f, UI_AimDis.transform.localPosition.z);

		// Bag window children are scaled by the factor and their positions multiplied by it, so
		// the layout keeps its proportions around the window centre. FindChild returns null for a
		// missing name, and the next use then throws.
		Transform tBagWindow = UI_BagPanel.transform.FindChild("Window");

		Transform tBackground = tBagWindow.FindChild("BagBackground");
		Transform tBackButton = tBagWindow.FindChild("CloseBagButton");
		Transform tUseButton = tBagWindow.FindChild("UseItemButton");
		Transform tInfo = tBagWindow.FindChild("BagItemInfo");

		tBackground.localScale = new Vector3(tBackground.localScale.x * tBagPanelRatio, tBackground.localScale.y * tBagPanelRatio, 1);

		tBackButton.localScale = new Vector3(tBagPanelRatio, tBagPanelRatio, 1f);
		tBackButton.localPosition = new Vector3(tBackButton.localPosition.x * tBagPanelRatio, tBackButton.localPosition.y * tBagPanelRatio, tBackButton.localPosition.z);
		
		tUseButton.localScale = new Vector3(tBagPanelRatio, tBagPanelRatio, 1f);
		tUseButton.localPosition = new Vector3(tUseButton.localPosition.x * tBagPanelRatio, tUseButton.localPosition.y * tBagPanelRatio, tUseButton.localPosition.z);

		tInfo.localScale = new Vector3(tBagPanelRatio, tBagPanelRatio, 1f);

		// The scrolling item view's clip range is scaled too, so its visible area matches the
		// scaled window. The find works because the bag panel is still active here, before
		// SetState hides it.
		GameObject tBagViewPanel = GameObject.Find("BagItemViewPanel");

		tBagViewPanel.GetComponent<UIPanel>().clipRange = new Vector4(tBagViewPanel.GetComponent<UIPanel>().clipRange.x * tBagPanelRatio, 
		                                                              tBagViewPanel.GetComponent<UIPanel>().clipRange.y * tBagPanelRatio, 
		                                                              tBagViewPanel.GetComponent<UIPanel>().clipRange.z * tBagPanelRatio,
		                                                              tBagViewPanel.GetComponent<UIPanel>().clipRange.w * tBagPanelRatio);

		UI_ResultPanel.transform.localScale = new Vector3 (tResultPanelRatio, tResultPanelRatio, 1f);
		
		UI_KillDis.transform.localScale = new Vector3 (tKillDisRatio, tKillDisRatio, 1f);
		// The kill banner rests with its origin on the right edge, a quarter of the height above
		// centre. Its tween slides it 230 * ratio left into view and is added disabled, so it
		// first plays when KillDinosaur enables it.
		UI_KillDis.transform.localPosition = new Vector3(Screen.width / 2, Screen.height / 4, UI_KillDis.transform.localPosition.z);

		TweenPosition tPosition = UI_KillDis.AddComponent<TweenPosition>();
		tPosition.enabled = false;
		tPosition.from = UI_KillDis.transform.localPosition;

		tPosition.to.x = UI_KillDis.transform.localPosition.x - 230 * tKillDisRatio;
		tPosition.to.y = UI_KillDis.transform.localPosition.y;
		tPosition.to.z = UI_KillDis.transform.localPosition.z;

		UI_ComboDis.transform.localScale = new Vector3(tComboDisRatio, tComboDisRatio, 1f);
		// The combo banner mirrors this on the left edge. Here to is the edge position and from
		// lies 225 * ratio to the right, so from.x > to.x; Update reads that order as hidden and
		// swaps the ends each time it plays.
		UI_ComboDis.transform.localPosition = new Vector3(-Screen.width / 2, Screen.height / 4, UI_ComboDis.transform.localPosition.z);

		tPosition = UI_ComboDis.AddComponent<TweenPosition>();
		tPosition.enabled = false;
		tPosition.to = UI_ComboDis.transform.localPosition;
		
		tPosition.from.x = UI_ComboDis.transform.localPosition.x + 225 * tComboDisRatio;
		tPosition.from.y = UI_ComboDis.transform.localPosition.y;
		tPosition.from.z = UI_ComboDis.transform.localPosition.z;
	}

	/// <summary>
	/// Switches panels for the requested state, then stores it in m_State. Because the assignment
	/// comes last, branches that test m_State see the previous state. An unknown id changes no
	/// panels but is still stored.
	/// </summary>
	public override void SetState(int aNextState) {
		if (aNextState == SCENE_HUNTING_LOADING) {
			UI_LoadingPanel.SetActiveRecursively(true);

			UI_NormalPanel.SetActiveRecursively(false);
			UI_BagPanel.SetActiveRecursively(false);
			UI_ResultPanel.SetActiveRecursively(false);
			UI_MenuPanel.SetActiveRecursively(false);
			UI_TeachingPanel.SetActiveRecursively(false);
			
			StartCoroutine(LoadScene());
		} else if (aNextState == SCENE_HUNTING_NORMAL) {
			// The crosshair texture is taken from whatever weapon is current each time NORMAL is
			// entered.
			m_Player.IsControl = true;
			UI_Cross.GetComponent<UITexture>().material.mainTexture = m_Player.CurrentWeapon.m_Crosshair;
			UI_NormalPanel.SetActiveRecursively(true);

			// AimPanel is switched off after NormalPanel is switched on recursively, so it ends
			// hidden even if it lies under NormalPanel.
			UI_AimPanel.SetActiveRecursively(false);

			// Only the first entry after loading closes the loading screen, opens lesson 4 if
			// PlayerInfo has not marked it seen, and starts the music.
			if (m_State == SCENE_HUNTING_LOADING) {
				UI_LoadingPanel.SetActiveRecursively(false);

				if(!PlayerInfo.Instance().m_IsTeaching[4])
				{
					UI_TeachingPanel.SetActiveRecursively(true);
					UI_TeachingPanel.GetComponentInChildren<UITeaching>().SetLesson(4, true, false);
				}
				else
				{
					UI_TeachingPanel.SetActiveRecursively(false);
				}

				PlayBackgroundMusic();
			}
			else if(m_State == SCENE_HUNTING_HELP)
			{
				UI_TeachingPanel.SetActiveRecursively(false);	
			}
		} else if (aNextState == SCENE_HUNTING_AIM) {
			
			UI_Cross.SetActiveRecursively(false);
			m_Player.IsControl = true;

			// The scope is a square the size of the shorter screen side, for example 720 by 720 on
			// a 1280 by 720 screen.
			if(Screen.width > Screen.height)
			{
				UI_Snipe.GetComponent<UITexture>().transform.localScale = new Vector3(Screen.height, Screen.height, 0f);
			}
			else
			{
				UI_Snipe.GetComponent<UITexture>().transform.localScale = new Vector3(Screen.width, Screen.width, 0f);
			}

			UI_Snipe.GetComponent<UITexture>().material.mainTexture = m_Player.CurrentWeapon.m_Snipe;
			UI_Snipe.GetComponent<UITexture>().transform.localPosition = new Vector3 (0, 0, 1);

			// The side masks are full-screen quads pinned by their right and left pivots at x =
			// -H/2 and +H/2. On a landscape screen these are the scope square's edges, so the
			// masks fill the space beside it. They use z 2 against the scope's 1.
			UI_SnipeLB.GetComponent<UITexture>().transform.localScale = new Vector3(Screen.width, Screen.height, 0f);
			UI_SnipeLB.GetComponent<UITexture>().pivot = UIWidget.Pivot.Right;
			UI_SnipeLB.GetComponent<UITexture>().transform.localPosition = new Vector3(-Screen.height / 2, 0, 2);
			UI_SnipeLB.GetComponent<UITexture>().material.mainTexture = m_Player.CurrentWeapon.m_Snipe_bg;

			UI_SnipeRB.GetComponent<UITexture>().transform.localScale = new Vector3(Screen.width, Screen.height, 0f);
			UI_SnipeRB.GetComponent<UITexture>().pivot = UIWidget.Pivot.Left;
			UI_SnipeRB.GetComponent<UITexture>().transform.localPosition = new Vector3(Screen.height / 2, 0, 2);
			UI_SnipeRB.GetComponent<UITexture>().material.mainTexture = m_Player.CurrentWeapon.m_Snipe_bg;

			UI_AimPanel.SetActiveRecursively(true);

			// These are hidden after AimPanel is activated recursively, so a missing item keeps
			// the control hidden even if it lies under AimPanel.
			if(!is_StableButton)
			{
				UI_StableButton.SetActiveRecursively(false);
			}

			if(!is_AimDis)
			{
				UI_AimDis.SetActiveRecursively(false);
			}

			// Coming back from HELP into AIM closes the teaching panel.
			if(m_State == SCENE_HUNTING_HELP)
			{
				UI_TeachingPanel.SetActiveRecursively(false);
			}
		} else if (aNextState == SCENE_HUNTING_HELP) {
			// HELP takes control from the player and shows lesson 0 with different flags from the
			// first-time lesson 4. Closing it from HELP does not mark any lesson as seen.
			m_Player.IsControl = false;

			UI_MenuPanel.SetActiveRecursively(false);
			UI_TeachingPanel.SetActiveRecursively(true);
			UI_TeachingPanel.GetComponentInChildren<UITeaching>().SetLesson(0, false, true);
		} else if (aNextState == SCENE_HUNTING_RESULT) {

			UI_NormalPanel.SetActiveRecursively(false);
			UI_BagPanel.SetActiveRecursively(false);
			UI_MenuPanel.SetActiveRecursively(false);
			UI_TeachingPanel.SetActiveRecursively(false);

			UI_ResultPanel.SetActiveRecursively(true);

			UI_ResultPanel.GetComponentInChildren<UIHuntingResultPanel>().InitItem(m_Player.m_HuntingResult);

			// Grades come from HuntingCount() per level. Level 0 is bad below 5 and good below 10,
			// level 1 below 8 and 12, level 2 below 8 and 15, level 3 below 9 and 15; any higher
			// count gets the third sprite. For example, level 1 with a count of 10 fails the first
			// test and passes the second, so it is graded good. An m_Level outside 0 to 3 matches
			// neither test and also gets the third sprite.
			if(m_Level == 0 && m_Player.HuntingCount() < 5 ||
			   m_Level == 1 && m_Player.HuntingCount() < 8 ||
			   m_Level == 2 && m_Player.HuntingCount() < 8 ||
			   m_Level == 3 && m_Player.HuntingCount() < 9)
			{
				UI_ResultPanel.transform.FindChild("MyResult").FindChild("Result").GetComponent<UISprite>().spriteName = "HuntingResultBad";
			}
			else if(m_Level == 0 && m_Player.HuntingCount() < 10 ||
			        m_Level == 1 && m_Player.HuntingCount() < 12 ||
			        m_Level == 2 && m_Player.HuntingCount() < 15 ||
			        m_Level == 3 && m_Player.HuntingCount() < 15)
			{
				UI_ResultPanel.transform.FindChild("MyResult").FindChild("Result").GetComponent<UISprite>().spriteName = "HuntingResultGood";
			}
			else
			{
				UI_ResultPanel.transform.FindChild("MyResult").FindChild("Result").GetComponent<UISprite>().spriteName = "HuntingResultPrefact";
			}

			m_Player.IsControl = false;
		}

		m_State = aNextState;
		
	}

	/// <summary>
	/// Routes UI commands to the player, panels and states; unrecognised commands are ignored, and
	/// no branch reads aObj.
	/// </summary>
	public override void Message(GameObject aObj, MUIMessage.UICommand aCommand, string aData)
	{
		if(aCommand == MUIMessage.UICommand.UI_COMMAND_HUNTING_AIM)
		{
			// Aim() runs first and the state is then matched to isAim(), so the state follows the
			// player's aim flag, not the press. If they already agree, the state stays as it is.
			m_Player.Aim();

			if(m_Player.isAim() && m_State != SCENE_HUNTING_AIM)
			{
				SetState(SCENE_HUNTING_AIM);
			}
			else if(!m_Player.isAim() && m_State == SCENE_HUNTING_AIM)
			{
				SetState(SCENE_HUNTING_NORMAL);
			}
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_HUNTING_FIRE)
		{
			m_Player.Fire();
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_HUNTING_STABLE_OK)
		{
			// Stable mode turns on only when the player reports CanStable; cancelling always turns
			// it off.
			if(m_Player.CanStable)
			{
				m_Player.IsStable = true;
			}
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_HUNTING_STABLE_CANCEL)
		{
			m_Player.IsStable = false;
		} 
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_HUNTING_BAG_OK)
		{
			// The bag only takes control away and shows the panel. m_State stays NORMAL or AIM, so
			// the round clock keeps running while it is open.
			m_Player.IsControl = false;
			UI_BagPanel.SetActiveRecursively(true);
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_HUNTING_BAG_BACK)
		{
			m_Player.IsControl = true;
			UI_BagPanel.SetActiveRecursively(false);
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_HUNTING_BAG_USEITEM)
		{
			// aData carries the item index as text; Convert.ToInt32 throws a FormatException for
			// non-numeric text.
			int tIndex = System.Convert.ToInt32(aData);

			// Only indices 0 and 2 have an effect, and only when UseItem returns true: 0 adds 30
			// seconds and 2 reloads the current clip. Index 8 and any other index do nothing, but
			// the bag view is still refreshed.
			switch(tIndex)
			{
				case 0:
					if(PlayerInfo.Instance().UseItem(0))
					{
						m_SceneTime += 30f;
					}
					break;

				case 8:

					break;

				case 2:
					if(PlayerInfo.Instance().UseItem(2))
					{
						m_Player.CurrentShooter.ReloadClip();
					}
					break;
			}

			GameObject.Find("BagItemViewPanel").GetComponent<UIBagPanel>().RefreshItem();
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_HUNTING_MENU)
		{
			UI_MenuPanel.SetActiveRecursively(true);
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_HUNTING_MENU_BACK)
		{
			UI_MenuPanel.SetActiveRecursively(false);
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_HUNTING_MENU_HELP)
		{
			SetState(SCENE_HUNTING_HELP);
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_TRAINING_NEXT)
		{
			// A false result from Next() ends the lesson. In HELP the state returns to AIM or
			// NORMAL according to isAim(). Otherwise this was the first-time lesson, so the panel
			// is hidden and its lesson number marked seen in PlayerInfo, which stops it opening at
			// the next load.
			UITeaching tComp = UI_TeachingPanel.GetComponentInChildren<UITeaching>();
			if(!tComp.Next())
			{
				if(m_State == SCENE_HUNTING_HELP)
				{
					if(m_Player.isAim())
					{
						SetState(SCENE_HUNTING_AIM);
					}
					else
					{
						SetState(SCENE_HUNTING_NORMAL);
					}
				}
				else
				{
					UI_TeachingPanel.SetActiveRecursively(false);

					PlayerInfo.Instance().m_IsTeaching[tComp.GetLesson()] = true;
				}
			}
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_TRAINING_EXIT)
		{
			// Exit skips the remaining pages and ends the lesson the same way a final Next does.
			if(m_State == SCENE_HUNTING_HELP)
			{
				if(m_Player.isAim())
				{
					SetState(SCENE_HUNTING_AIM);
				}
				else
				{
					SetState(SCENE_HUNTING_NORMAL);
				}
			}
			else
			{
				UITeaching tComp = UI_TeachingPanel.GetComponentInChildren<UITeaching>();
				UI_TeachingPanel.SetActiveRecursively(false);

				PlayerInfo.Instance().m_IsTeaching[tComp.GetLesson()] = true;
			}
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_HUNTING_MENU_EXIT)
		{
			// Update sets timeScale to 0 while the menu is open, and Time.timeScale is global and
			// carries over a level load, so it is restored before leaving. PlayerInfo is saved
			// before scene index 2 loads.
			Time.timeScale = 1.0f;

			PlayerInfo.Instance().WriteData();
			Application.LoadLevel(2);
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_HUNTING_RESULT_OK)
		{
			// Saves PlayerInfo and loads the same scene as the menu exit.
			PlayerInfo.Instance().WriteData();
			Application.LoadLevel(2);
		}
	}
	
	/// <summary>
	/// Coroutine that builds the level over several frames so the loading slider can redraw between
	/// steps; yielding a plain value such as 1 or 3 waits one frame. Marker points are created
	/// before any prey is placed at or sent toward them. The player exists before InitWeapon, and
	/// SetState(NORMAL) comes last because that branch uses m_Player.
	/// </summary>
	public IEnumerator LoadScene()
	{
		m_LoadProgress = 0;

		UI_LoadingPanel.GetComponentInChildren<UISlider>().sliderValue = m_LoadProgress;

		yield return 1;

		m_DirectLight = new GameObject("SceneLight");
		m_DirectLight.AddComponent<Light>();
		m_DirectLight.light.type = LightType.Directional;
		m_DirectLight.light.color = Color.white;
		string tDLRes = ResDirectLight[m_Level];
		// An empty separator array splits on whitespace and RemoveEmptyEntries drops blanks, so
		// "qua 64.71 209.0 280.8" yields four tokens.
		string[] tDLQ = tDLRes.Split(new char[0], System.StringSplitOptions.RemoveEmptyEntries);
		m_DirectLight.transform.Rotate(vp_ComponentPreset.ArgsToVector3(tDLQ));

		// Cluster, flee and spawn points are empty GameObjects positioned from the table rows; the
		// prey AI reads their transforms.
		m_Cluster = new GameObject[ResClusterPos[m_Level].Length];
		for(int i = 0; i < ResClusterPos[m_Level].Length; i++)
		{
			string tClusterPos = ResClusterPos[m_Level][i];
			string[] tTPPos = tClusterPos.Split(new char[0], System.StringSplitOptions.RemoveEmptyEntries);
			GameObject tCP = new GameObject("ClusterPoint");
			tCP.transform.position = vp_ComponentPreset.ArgsToVector3(tTPPos);

			m_Cluster[i] = tCP;
		}

		m_LoadProgress = 0.01f;
		UI_LoadingPanel.GetComponentInChildren<UISlider>().sliderValue = m_LoadProgress;
		
		yield return 1;
		
		m_Flee = new GameObject[ResFleePos[m_Level].Length];
		for(int i = 0; i < ResFleePos[m_Level].Length; i++)
		{
			string tFleePos = ResFleePos[m_Level][i];
			string[] tTPPos = tFleePos.Split(new char[0], System.StringSplitOptions.RemoveEmptyEntries);
			GameObject tFP = new GameObject("FleePoint");
			tFP.transform.position = vp_ComponentPreset.ArgsToVector3(tTPPos);
			
			m_Flee[i] = tFP;
		}

		m_LoadProgress = 0.01f;
		UI_LoadingPanel.GetComponentInChildren<UISlider>().sliderValue = m_LoadProgress;

		yield return 1;
		
		m_Spawn = new GameObject[ResSpawnPos[m_Level].Length];
		for(int i = 0; i < ResSpawnPos[m_Level].Length; i++)
		{
			string tSpawnPos = ResSpawnPos[m_Level][i];
			string[] tTPPos = tSpawnPos.Split(new char[0], System.StringSplitOptions.RemoveEmptyEntries);
			GameObject tSP = new GameObject("SpawnPoint");
			tSP.transform.position = vp_ComponentPreset.ArgsToVector3(tTPPos);
			
			m_Spawn[i] = tSP;
		}

		m_LoadProgress = 0.01f;
		UI_LoadingPanel.GetComponentInChildren<UISlider>().sliderValue = m_LoadProgress;

		yield return 1;
		
		m_DragonPrefab = new GameObject[ResDragonPrefab[m_Level].Length];
		for(int i = 0; i < ResDragonPrefab[m_Level].Length; i++)
		{
			// One prefab is loaded per frame. Resources.Load returns null for a path it cannot
			// find.
			m_DragonPrefab[i] = (GameObject)Resources.Load(ResDragonPrefab[m_Level][i]);
			
			m_LoadProgress = 0.02f;
			UI_LoadingPanel.GetComponentInChildren<UISlider>().sliderValue = m_LoadProgress;
			yield return 1;
		}
		
		m_Dragon = new List<GameObject>(32);
		
		// Integer Random.Range excludes its maximum, so 2 or 3 prey start on the map.
		int tInit = UnityEngine.Random.Range(2, 4);
		
		for(int i = 0; i < tInit; i++)
		{

			int tCluster = UnityEngine.Random.Range(0, m_Cluster.Length);
			// Each starting prey appears 10 units above a random cluster point, shifted by -45 to
			// 44 on x and z, with a random yaw of -180 to 179 degrees. Its velocity is cleared and
			// it gets range movement with no target transform.
			Vector3 tDragonPos = new Vector3(m_Cluster[tCluster].transform.position.x, 
			                                 m_Cluster[tCluster].transform.position.y + 10,
			                                 m_Cluster[tCluster].transform.position.z);

			tDragonPos.x += UnityEngine.Random.Range(-45, 45);
			tDragonPos.z += UnityEngine.Random.Range(-45, 45);
			
			// RandomDragon returns an empty path when the weight and prefab rows differ in length,
			// so those rows must match for Resources.Load to find a prefab here.
			GameObject tDragon = (GameObject)Instantiate(Resources.Load(RandomDragon(ResDragonPrefab[m_Level], DragonProbability[m_Level])), tDragonPos, Quaternion.identity);
			tDragon.transform.Rotate(new Vector3(0, UnityEngine.Random.Range(-180, 180), 0));
			tDragon.rigidbody.velocity = Vector3.zero;

			tDragon.GetComponent<AIController>().FleeTargetPoint = m_Flee[UnityEngine.Random.Range(0, m_Flee.Length)].transform;
			tDragon.GetComponent<AIController>().SetAI(AIController.AIMoveType.range, null);
			
			m_Dragon.Add(tDragon);
		}
		
		m_LoadProgress = 0.4f;
		UI_LoadingPanel.GetComponentInChildren<UISlider>().sliderValue = m_LoadProgress;
		yield return 1;
		
		// Terrain and then ornaments are instantiated at the origin, with a frame between them for
		// the slider.
		GameObject TerrainPrefab = (GameObject)Resources.Load(ResTerrainPrefab[m_Level][0]);
		Instantiate(TerrainPrefab, new Vector3(0, 0, 0), Quaternion.identity);
		
		m_LoadProgress = 0.65f;
		UI_LoadingPanel.GetComponentInChildren<UISlider>().sliderValue = m_LoadProgress;
		yield return 1;
		
		GameObject TerrainOrnamentPrefab = (GameObject)Resources.Load(ResTerrainPrefab[m_Level][1]);
		Instantiate(TerrainOrnamentPrefab, new Vector3(0, 0, 0), Quaternion.identity);

		m_LoadProgress = 0.9f;
		UI_LoadingPanel.GetComponentInChildren<UISlider>().sliderValue = m_LoadProgress;
		yield return 1;

		#region PlayerPrefab Load
		// Assigned with =, so this replaces whatever handler the static field held. KillDinosaur
		// uses m_Player, which is set a few steps below, before the scene reaches NORMAL.
		AIController.onIsDead = KillDinosaur;

		GameObject FpsPlayerPrefab = (GameObject)Resources.Load("FPSPlayer");

		string tPosRes = ResPlayerPos[m_Level][0];
		string[] tPos = tPosRes.Split(new char[0], System.StringSplitOptions.RemoveEmptyEntries);
		string tQuaRes = ResPlayerPos[m_Level][1];
		string[] tQua = tQuaRes.Split(new char[0], System.StringSplitOptions.RemoveEmptyEntries);

		// The player is placed from ResPlayerPos; its rotation comes from Quaternion.Euler of the
		// parsed angles.
		m_PlayerObj = (GameObject)Instantiate(FpsPlayerPrefab, 
		                                  vp_ComponentPreset.ArgsToVector3(tPos), 
		                                  Quaternion.Euler(vp_ComponentPreset.ArgsToVector3(tQua)));
		m_Player = m_PlayerObj.GetComponent<Player>();

        m_LoadProgress = 0.91f;
		UI_LoadingPanel.GetComponentInChildren<UISlider>().sliderValue = m_LoadProgress;
        yield return 3;

		// InitWeapon runs one frame after the player is instantiated.
		m_PlayerObj.GetComponent<Player>().InitWeapon();

		m_LoadProgress = 1f;

		// For example, level 2 gives 205 seconds, or 235 when the player owns item 1.
		SceneTime = SceneBaseTime[m_Level];
	
		if(PlayerInfo.Instance().GetItemCount(1) > 0)
		{
			SceneTime += 30f;
		}


		UI_LoadingPanel.GetComponentInChildren<UISlider>().sliderValue = m_LoadProgress;
        yield return 1;
		
		// Set just before play begins; UpdateDragon first runs once the state is NORMAL.
		m_SpawnCount = 4;

		// m_State is still LOADING here, so the NORMAL branch closes the loading screen and starts
		// the first-time lesson and music.
		SetState(SCENE_HUNTING_NORMAL);
		#endregion
	}

	protected void FixedUpdate()
	{
	}

	// Update is called once per frame
	void Update () 
	{
		// Time stops while the menu is open, or while the teaching panel shows after lesson 4 has
		// been marked seen, as when it opens through HELP; the first-time lesson 4 shows with time
		// running. With timeScale 0, deltaTime is 0, so the round clock and spawn timer stop as
		// well.
		if(UI_MenuPanel.active || (UI_TeachingPanel.active && PlayerInfo.Instance().m_IsTeaching[4]))
		{
			Time.timeScale = 0.0f;
		}
		else
		{
			Time.timeScale = 1.0f;
		}

		// PopUpdate runs even while loading. Everything after the early return needs m_Player,
		// which exists only once loading ends.
		PopUpdate ();

		if (m_State == SCENE_HUNTING_LOADING) 
		{
			return;
		}

		//Aim
		if(m_Player.isAim())
		{
			// The distance is shown with one decimal, for example 87.26 as "87.3 m"; a negative
			// value from CurrentDistance shows "-- m".
			float tDistance = m_Player.MyCamera.CurrentDistance();
			if(UI_AimDis.active)
			{
				if(tDistance >= 0f)
				{
					UI_AimDis.GetComponent<UILabel>().text = tDistance.ToString("0.0") + " m";
				}
				else
				{
					UI_AimDis.GetComponent<UILabel>().text = "-- m";
				}
			}

			// The clip display and the stable fill are refreshed only while aiming.
			UI_Clip.GetComponent<UIClips>().SetClips(m_Player.CurrentWeapon.Clips, m_Player.CurrentShooter.LoadFireTime());

			if(UI_StableButton.active)
			{
				UI_StableButton.GetComponentInChildren<UIFilledSprite>().fillAmount = m_Player.Stable();
			}
			
		}


		// The combo banner shows at a combo of 3 or more. The order of from and to records which
		// slide comes next: from.x > to.x means hidden, so swapping the ends slides it in, and the
		// else branch plays the reverse when the combo drops. A new slide starts only while the
		// tween is disabled, so one in progress is not restarted.
		if(m_Player.ComboCount() >= 3 && is_Combo)
		{
			TweenPosition tPosition = UI_ComboDis.GetComponent<TweenPosition>();
			UI_ComboDis.GetComponentInChildren<UILabel>().text = "" + m_Player.ComboCount();
			if(!tPosition.enabled && tPosition.from.x > tPosition.to.x)
			{
				tPosition.enabled = true;
				
				tPosition.Reset();
				
				Vector3 tVector = tPosition.from;
				tPosition.from = tPosition.to;
				tPosition.to = tVector;
				
				tPosition.duration = 0.2f;
				tPosition.style = UITweener.Style.Once;
			}
		}
		else if(is_Combo)
		{
			TweenPosition tPosition = UI_ComboDis.GetComponent<TweenPosition>();
			if(!tPosition.enabled && tPosition.from.x < tPosition.to.x)
			{
				tPosition.enabled = true;
				
				tPosition.Reset();
				
				Vector3 tVector = tPosition.from;
				tPosition.from = tPosition.to;
				tPosition.to = tVector;
				
				tPosition.duration = 0.2f;
				tPosition.style = UITweener.Style.Once;
			}
		}

		//KillDis
		if(m_KillDisTime > 0)
		{
			m_KillDisTime -= Time.deltaTime;
		}
		
		if(m_KillDisTime <= 0)
		{
			TweenPosition tPosition = UI_KillDis.GetComponent<TweenPosition>();
			if(tPosition != null && !tPosition.enabled && tPosition.from.x > tPosition.to.x)
			{
				if(UI_KillDis.transform.localPosition.x == tPosition.to.x)
				{
					tPosition.enabled = true;

					tPosition.Reset ();
					
					Vector3 tVector = tPosition.from;
					tPosition.from = tPosition.to;
					tPosition.to = tVector;
				}
			}
		}

		// The clock runs only in NORMAL and AIM. Its colour is green above 30 seconds, yellow
		// above 10 and red otherwise; for example, 12.34 shows as a yellow "12.3s".
		if (m_State == SCENE_HUNTING_NORMAL || m_State == SCENE_HUNTING_AIM) 
		{
			m_SceneTime -= Time.deltaTime;

			UI_Money.GetComponentInChildren<UILabel>().text = PlayerInfo.Instance().Money.ToString();
			if(SceneTime > 30f)
			{
				UI_Time.GetComponentInChildren<UILabel>().color = Color.green;
			}
			else if(SceneTime > 10f)
			{
				UI_Time.GetComponentInChildren<UILabel>().color = Color.yellow;
			}
			else
			{
				UI_Time.GetComponentInChildren<UILabel>().color = Color.red;
			}
			UI_Time.GetComponentInChildren<UILabel>().text = SceneTime.ToString("0.0") + "s";
			
			UpdateDragon();
			
			// At zero, an aiming player is taken out of aim through Aim(), the call the aim button
			// uses. RESULT is neither NORMAL nor AIM, so the clock stops.
			if(m_SceneTime <= 0)
			{
				if(m_Player.isAim())
				{
					m_Player.Aim();
				}
				SetState(SCENE_HUNTING_RESULT);
			}

			// GetKey is true every frame the key is held, so the menu command repeats; it only
			// activates the menu panel.
			if(Input.GetKey(KeyCode.Escape))
			{
				Message(null, MUIMessage.UICommand.UI_COMMAND_HUNTING_MENU, string.Empty);
			}
		}
		
		if(m_State == SCENE_HUNTING_HELP) 
		{
			// GetKeyUp fires once on release, leaving HELP the same way the teaching exit button
			// does.
			if(Input.GetKeyUp(KeyCode.Escape))
			{
				Message(null, MUIMessage.UICommand.UI_COMMAND_TRAINING_EXIT, string.Empty);
			}
		}
	}

	/// <summary>
	/// Walks backwards so RemoveAt does not shift entries not yet visited. Destroyed Unity objects
	/// compare equal to null, so killed or removed prey are dropped here.
	/// </summary>
	void UpdateDragon()
	{
		for(int i = m_Dragon.Count - 1; i >= 0; i--)
		{
			if(m_Dragon[i] == null)
			{
				m_Dragon.RemoveAt(i);
			}
		}
		
		// Spawning continues while the count is at or below m_SpawnCount, so up to m_SpawnCount +
		// 1 creatures can be alive. m_SpawnTime starts at 0, so the first refill happens on the
		// first frame it is allowed.
		if(m_Dragon.Count <= m_SpawnCount)
		{
			m_SpawnTime -= Time.deltaTime;
			
			if(m_SpawnTime <= 0)
			{
				// Integer Random.Range gives 9, 10 or 11 seconds until the next spawn.
				m_SpawnTime = UnityEngine.Random.Range(9, 12);
				
				int tPos = UnityEngine.Random.Range(0, m_Spawn.Length);
				
				// Refill prey appear exactly at a random spawn point with a random yaw and flee
				// point. They get way_range movement toward a random cluster transform.
				Vector3 tDragonPos = new Vector3(m_Spawn[tPos].transform.position.x, 
				                                 m_Spawn[tPos].transform.position.y,
				                                 m_Spawn[tPos].transform.position.z);
				
				GameObject tDragon = (GameObject)Instantiate(Resources.Load(RandomDragon(ResDragonPrefab[m_Level], DragonProbability[m_Level])), tDragonPos, Quaternion.identity);
				tDragon.transform.Rotate(new Vector3(0, UnityEngine.Random.Range(-180, 180), 0));
				tDragon.rigidbody.velocity = Vector3.zero;
				
				tDragon.GetComponent<AIController>().FleeTargetPoint = m_Flee[UnityEngine.Random.Range(0, m_Flee.Length)].transform;
				
				int tClust = UnityEngine.Random.Range(0, m_Cluster.Length);
				tDragon.GetComponent<AIController>().SetAI(AIController.AIMoveType.way_range, m_Cluster[tClust].transform);
				
				m_Dragon.Add(tDragon);
			}
		}
	}

	/// <summary>
	/// Pays for a kill and plays the kill banner. Each bonus is truncated to an int separately.
	/// With income 100, a head hit adds 20; owning item 5 with a combo of 4 adds (int)(100 * 0.05 *
	/// 4) = 20, for 140 in total. With income 7, the head bonus 1.4 truncates to 1.
	/// </summary>
	public void KillDinosaur(AIEventArgs e)
	{
		int tMoney = e.income;
		
		if(e.tag.Equals("Head"))
		{
			tMoney += (int)(e.income * 0.2f);
		}

		if(PlayerInfo.Instance().GetItemCount(5) > 0 && m_Player.ComboCount() > 2)
		{
			tMoney += (int)(e.income * 0.05f * m_Player.ComboCount());
		}
		
		PlayerInfo.Instance().Money += tMoney;

		// The timer is restarted and the tween enabled and Reset, so a kill during a running slide
		// starts it over. The icon comes from the prey type, and the headshot sprite is set to
		// "Null" for other hits.
		m_KillDisTime = 1.5f;
		
		TweenPosition tPosition = UI_KillDis.GetComponent<TweenPosition>();
		
		tPosition.enabled = true;
		tPosition.Reset ();
		
		UI_KillDis.transform.FindChild("KillIcon").GetComponent<UISprite>().spriteName = AIController.GetIconName(e.type);
		UI_KillDis.transform.FindChild("Price").GetComponent<UILabel>().text = "+" + tMoney;
		
		if(e.tag.Equals("Head"))
		{
			UI_KillDis.transform.FindChild("HeadShoot").GetComponent<UISprite>().spriteName = "HeadShoot";
		}
		else
		{
			UI_KillDis.transform.FindChild("HeadShoot").GetComponent<UISprite>().spriteName = "Null";	
		}
		
		// If the last slide was the exit, the ends are swapped back so this slide runs in from the
		// right edge.
		if(tPosition.from.x < tPosition.to.x)
		{
			Vector3 tVector = tPosition.from;
			tPosition.from = tPosition.to;
			tPosition.to = tVector;
		}
		
		tPosition.duration = 0.5f;
		tPosition.style = UITweener.Style.Once;
	}

	/*
	 * Random dragon by probability
	 * res is the dragon resource
	 */
	public static string RandomDragon(string[] aDragonRes, float[] aProbability) {
		// Picks a path by weight using running totals. For level 0 the weights 4, 0.1 and 1.5 give
		// totals 4, 4.1 and 5.6, and a draw from 0 to 5.6 is taken. A draw of 4.05 selects the
		// second path, while exactly 4.0 selects the first because the test is <=. Arrays of
		// unequal length return an empty string, and so do two empty arrays, since the total is 0
		// and the loop never runs.
		if(aDragonRes.Length != aProbability.Length)
		{
			return string.Empty;
		}

		float[] tProb = new float[aDragonRes.Length];

		float tTotal = 0;

		for(int i = 0; i < aDragonRes.Length; i++)
		{
			tProb[i] = tTotal + aProbability[i];
			tTotal += aProbability[i];
		}

		// The float overload of Random.Range includes both ends, so the last running total, equal
		// to tTotal, is still matched.
		float tRand = UnityEngine.Random.Range (0, tTotal);
		for(int i = 0; i < tProb.Length; i++)
		{
			if(tRand <= tProb[i])
			{
				return aDragonRes[i];
			}
		}

		return string.Empty;
	}
	
	/// <summary>
	/// Plays the hunting music on a loop, only when PlayerInfo.Sound is on and the object has an
	/// AudioSource; SetState calls it on the first entry into NORMAL.
	/// </summary>
	public void PlayBackgroundMusic()
	{
		if (PlayerInfo.Sound && audio != null)
		{
			audio.loop = true;
			audio.clip = HuntingBackgroundMusic;
			audio.Play();
		}
	}
}
