/*
 * Runs the cover menu scene. On start it finds its UI objects by name, sizes them to the screen
 * width, slides two half-screen sprites apart, and enters the menu state. SetState is where the
 * six panels are shown or hidden and the music is started or stopped. Message turns UI commands
 * into state changes, a level load or quitting. Update polls Escape each frame and sends it
 * through Message, so the key and the on-screen buttons take the same path, keyed on the m_State
 * that SetState writes last.
 */
using UnityEngine;

public class CoverScene : SceneManager
{
	// 状态定义
	//--------------------------------------------
	public const int SCENE_COVER_LOAD 	= 0;	// 载入状态
	public const int SCENE_COVER_CG		= 1;
	public const int SCENE_COVER_MENU	= 2;
	public const int SCENE_COVER_HELP	= 3;	// 新手教程
	public const int SCENE_COVER_TEACHING = 4;
	public const int SCENE_COVER_ABOUT  = 5;

	public GameObject UI_AnimationPanel;
	public GameObject UI_BackgroundPanel;
	public GameObject UI_ForegroundPanel;
	public GameObject UI_MainPanel;
	public GameObject UI_HelpPanel;
	public GameObject UI_AboutPanel;
	
	public GameObject UI_Title;
	public GameObject UI_StartButton;
	public GameObject UI_HelpButton;
	public GameObject UI_AboutButton;
	public GameObject UI_ExitButton;
	public GameObject UI_AboutReturn;
	public GameObject UI_AboutContent;
	
	/// <summary>
	/// Found by name in CoverStart rather than assigned in the inspector.
	/// </summary>
	private GameObject UI_UpSprite;
	private GameObject UI_DownSprite;
	private GameObject UI_UpAd;		// 上底部广告
	private GameObject UI_DownAd;	// 下底部公告
	private Vector3 m_AboutContentScale;	// the about content's scale in the scene
	
	public GameObject UI_Camera;
	
	public AudioClip CoverBackgroundMusic;
	
	private void Start()
	{
		// Time.timeScale is reset to normal speed before any tween or animation in the scene
		// starts.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Time.timeScale = 1.0f;
		CoverStart();
	}
	
	private void CoverStart()
	{	
		UI_Camera.SetActiveRecursively(true);
		
		// The result is discarded; the call only gets PlayerInfo ready before code such as
		// PlayBackgroundMusic reads it.
		PlayerInfo.Instance();
		SetPop(GameObject.Find("PopPanel"));
		
		// GameObject.Find returns only active objects, so these lookups must run while the objects
		// are still active. InitUI uses every one of them without a null check except ExitButton.
		UI_UpAd = GameObject.Find("UpAd");
		UI_DownAd = GameObject.Find("DownAd");
		UI_UpSprite = GameObject.Find("UpSprite");
		UI_DownSprite = GameObject.Find("DownSprite");
		UI_ExitButton = GameObject.Find("ExitButton");
		UI_Title = GameObject.Find("Title");
		UI_AboutContent = GameObject.Find("AboutContent");
		UI_AboutReturn = GameObject.Find("AboutReturn");
		
		InitUI();
		
		// The tween is reused if present and restarted from the current position. Worked example
		// for a screen height of 768: the sprite covers the top half, centred at y 192. It moves
		// up by 576 to y 768, spanning 576 to 960, which is fully above the top edge at 384. The
		// down sprite mirrors this, so the two halves part like a curtain.
		TweenPosition UI_UpSprite_TweenPosition = UI_UpSprite.GetComponent<TweenPosition>();
		if(UI_UpSprite_TweenPosition == null)
		{
			UI_UpSprite_TweenPosition = UI_UpSprite.AddComponent<TweenPosition>();
		}
		UI_UpSprite_TweenPosition.from = UI_UpSprite.transform.localPosition;
		UI_UpSprite_TweenPosition.to = new Vector3(UI_UpSprite.transform.localPosition.x, UI_UpSprite.transform.localPosition.y + Screen.height * 3 / 4, UI_UpSprite.transform.localPosition.z);
		UI_UpSprite_TweenPosition.duration = 1.0f;
		UI_UpSprite_TweenPosition.Reset();
		UI_UpSprite_TweenPosition.Play(true);
		
		TweenPosition UI_DownSprite_TweenPosition = UI_DownSprite.GetComponent<TweenPosition>();
		if(UI_DownSprite_TweenPosition == null)
		{
			UI_DownSprite_TweenPosition = UI_DownSprite.AddComponent<TweenPosition>();
		}
		UI_DownSprite_TweenPosition.from = UI_DownSprite.transform.localPosition;
		UI_DownSprite_TweenPosition.to = new Vector3(UI_DownSprite.transform.localPosition.x, UI_DownSprite.transform.localPosition.y - Screen.height * 3 / 4, UI_DownSprite.transform.localPosition.z);
		UI_DownSprite_TweenPosition.duration = 1.0f;
		UI_DownSprite_TweenPosition.Reset();
		UI_DownSprite_TweenPosition.Play(true);
	
		// The panels are looked up before the deactivation below, because Find could not see them
		// once they are inactive.
		UI_BackgroundPanel = GameObject.Find("BackgroundPanel");
		UI_ForegroundPanel = GameObject.Find("ForegroundPanel");
		UI_AnimationPanel = GameObject.Find("AnimationPanel");
		UI_AboutPanel = GameObject.Find("AboutPanel");
		
		UI_MainPanel = GameObject.Find("MainPanel");
		UI_HelpPanel = GameObject.Find("HelpPanel");
		
		// Everything starts hidden; SetState(SCENE_COVER_MENU) at the end turns on the panels the
		// menu needs.
		UI_BackgroundPanel.SetActiveRecursively(false);
		UI_ForegroundPanel.SetActiveRecursively(false);
		UI_AnimationPanel.SetActiveRecursively(false);
		UI_MainPanel.SetActiveRecursively(false);
		UI_HelpPanel.SetActiveRecursively(true);
		UI_AboutPanel.SetActiveRecursively(false);
		
		SetState(SCENE_COVER_MENU);
	}
	
	/// <summary>
	/// Positions are in pixels, with the origin at the screen centre and y growing upward. The
	/// screen-width band picks the strip heights, scales and button spacing.
	/// </summary>
	private void InitUI()
	{
		int i_upBottomHeight = 20;
		int i_downBottomHeight = 20;	
		int i_buttonHeight = 55;
		
		float f_titleScale = 0.4f;
		float f_buttonScale = 0.4f;
		float f_aboutScale = 0.2f;
		#region screen size
		// Widths below 800 keep the defaults above. For example, a width of 1024 falls in the
		// third band: strips 65, title and buttons 1.0, button spacing 95, about content 0.62.
		if(Screen.width >= 800 && Screen.width < 960)
		{
			i_upBottomHeight = 40;
			i_downBottomHeight = 40;
			
			f_titleScale = 0.8f;
			f_buttonScale = 0.8f;
			i_buttonHeight = 65;
			f_aboutScale = 0.5f;
		}
		else if(Screen.width >= 960 && Screen.width < 1024)
		{
			i_upBottomHeight = 60;
			i_downBottomHeight = 60;
			
			f_titleScale = 1.0f;
			f_buttonScale = 1.0f;
			i_buttonHeight = 90;
			f_aboutScale = 0.58f;
		}
		else if(Screen.width >= 1024 && Screen.width < 1280)
		{
			i_upBottomHeight = 65;
			i_downBottomHeight = 65;
			
			f_titleScale = 1.0f;
			f_buttonScale = 1.0f;
			i_buttonHeight = 95;
			f_aboutScale = 0.62f;
		}
		else if(Screen.width >= 1280 && Screen.width < 2048)
		{
			i_upBottomHeight = 90;
			i_downBottomHeight = 85;
			
			f_titleScale = 1.2f;
			f_buttonScale = 1.2f;
			i_buttonHeight = 110;
			f_aboutScale = 0.7f;
		}
		else if(Screen.width >= 2048)
		{
			i_upBottomHeight = 130;
			i_downBottomHeight = 130;
			
			f_titleScale = 2.0f;
			f_buttonScale = 2.0f;
			i_buttonHeight = 180;
			f_aboutScale = 1.3f;
		}
		#endregion
		// Each sprite is scaled to a full-width, half-height block, one centred in the top half
		// and one in the bottom half.
		UI_UpSprite.transform.localScale = new Vector3(Screen.width, Screen.height / 2, 1);
		UI_UpSprite.transform.localPosition = new Vector3(0, Screen.height/4, 0);
		UI_DownSprite.transform.localScale = new Vector3(Screen.width, Screen.height / 2, 1);
		UI_DownSprite.transform.localPosition = new Vector3(0, -Screen.height/4, 0);
		
		// Each strip sits flush with its screen edge. For a height of 768 and a strip of 65, y is
		// 384 - 32 = 352 (integer division), so the strip spans roughly 320 to 384.
		UI_UpAd.transform.localScale = new Vector3(Screen.width, i_upBottomHeight, 1);
		UI_UpAd.transform.localPosition = new Vector3(0, Screen.height / 2 - i_upBottomHeight / 2, 1);
		UI_DownAd.transform.localScale = new Vector3(Screen.width, i_downBottomHeight, 1);
		UI_DownAd.transform.localPosition = new Vector3(0, -Screen.height / 2 + i_downBottomHeight / 2, 1);
		
		UI_Title.transform.localScale = new Vector3(f_titleScale, f_titleScale, 1);
		UI_Title.transform.localPosition = new Vector3(0, Screen.height / 5, UI_Title.transform.localPosition.z);
		
		UI_StartButton.transform.localScale = new Vector3(f_buttonScale, f_buttonScale, 1);
		// The buttons stack downward one spacing apart, starting half a spacing below centre. With
		// a spacing of 95 this gives y values of -47, -142 and -237.
		UI_StartButton.transform.localPosition = new Vector3(0, -i_buttonHeight / 2, UI_StartButton.transform.localPosition.z);
		
		UI_HelpButton.transform.localScale = new Vector3(f_buttonScale, f_buttonScale, 1);
		UI_HelpButton.transform.localPosition = new Vector3(0, -i_buttonHeight / 2 - i_buttonHeight, UI_HelpButton.transform.localPosition.z);
		
		UI_AboutButton.transform.localScale = new Vector3(f_buttonScale, f_buttonScale, 1);
		UI_AboutButton.transform.localPosition = new Vector3(0, -i_buttonHeight / 2 - i_buttonHeight * 2, UI_AboutButton.transform.localPosition.z);
		
		if(UI_ExitButton != null)
		{
			UI_ExitButton.transform.localScale = new Vector3(f_buttonScale, f_buttonScale, 1);
			// Pinned to the lower right. For 1024 by 768 this is x 409 and y -256, with integer
			// division.
			UI_ExitButton.transform.localPosition = new Vector3(Screen.width * 4 / 10, -Screen.height * 2 / 6, UI_ExitButton.transform.localPosition.z);
		}
		
		// The about content is scaled from its size in the scene, kept the first time, so running
		// InitUI again gives the same size.
		if(m_AboutContentScale == Vector3.zero)
		{
			m_AboutContentScale = UI_AboutContent.transform.localScale;
		}
		UI_AboutContent.transform.localScale = new Vector3(m_AboutContentScale.x * f_aboutScale, m_AboutContentScale.y * f_aboutScale, 1);
		
		UI_AboutReturn.transform.localScale = new Vector3(f_buttonScale, f_buttonScale, 1);
		UI_AboutReturn.transform.localPosition = new Vector3(Screen.width * 4 / 10, -Screen.height * 2 / 6, UI_AboutReturn.transform.localPosition.z);
	}
	
	/// <summary>
	/// The base-class pop handling runs every frame, before state handling. Escape does nothing in
	/// the load, CG and teaching states.
	/// </summary>
	private void Update()
	{
		PopUpdate();
		
		if(m_State == SCENE_COVER_LOAD)
		{
		}
		else if(m_State == SCENE_COVER_HELP)
		{
			if(Input.GetKeyUp(KeyCode.Escape))
			{
				Message(null, MUIMessage.UICommand.UI_COMMAND_COVER_HELP_RETURN, string.Empty);
			}
		}
		else if(m_State == SCENE_COVER_ABOUT)
		{
			if(Input.GetKeyUp(KeyCode.Escape))
			{
				Message(null, MUIMessage.UICommand.UI_COMMAND_COVER_ABOUT_RETURN, string.Empty);
			}
		}
		else if(m_State == SCENE_COVER_MENU)
		{
			if(Input.GetKeyUp(KeyCode.Escape))
			{
				Message(null, MUIMessage.UICommand.UI_COMMAND_COVER_EXIT, string.Empty);
			}
		}
	}
	
	/// <summary>
	/// Each known state sets all six panels, so the result does not depend on the previous state. A
	/// value matching no branch changes no panels but is still stored in m_State. Music starts only
	/// for the menu, stops for help and about, and is left as it is for CG and teaching.
	/// </summary>
	public override void SetState(int aNextState)
	{
		if(aNextState == SCENE_COVER_CG)
		{
			UI_BackgroundPanel.SetActiveRecursively(false);
			UI_ForegroundPanel.SetActiveRecursively(false);
			UI_AnimationPanel.SetActiveRecursively(false);
			UI_MainPanel.SetActiveRecursively(false);
			UI_HelpPanel.SetActiveRecursively(false);
			UI_AboutPanel.SetActiveRecursively(false);
		}
		else if(aNextState == SCENE_COVER_MENU)
		{
			UI_BackgroundPanel.SetActiveRecursively(true);
			UI_ForegroundPanel.SetActiveRecursively(true);
			UI_AnimationPanel.SetActiveRecursively(true);
			UI_MainPanel.SetActiveRecursively(true);
			UI_HelpPanel.SetActiveRecursively(false);
			UI_AboutPanel.SetActiveRecursively(false);
			PlayBackgroundMusic();
		}
		else if(aNextState == SCENE_COVER_HELP)
		{
			UI_BackgroundPanel.SetActiveRecursively(true);
			UI_ForegroundPanel.SetActiveRecursively(true);
			UI_AnimationPanel.SetActiveRecursively(true);
			UI_MainPanel.SetActiveRecursively(false);
			UI_HelpPanel.SetActiveRecursively(true);
			// Entering help always restarts the tutorial at lesson 0.
			UI_HelpPanel.GetComponentInChildren<UITeaching>().SetLesson(0, false, true);
			UI_AboutPanel.SetActiveRecursively(false);
			StopBackgroundMusic();
		}
		else if(aNextState == SCENE_COVER_TEACHING)
		{
			UI_BackgroundPanel.SetActiveRecursively(true);
			UI_ForegroundPanel.SetActiveRecursively(true);
			UI_AnimationPanel.SetActiveRecursively(true);
			UI_MainPanel.SetActiveRecursively(false);
			UI_HelpPanel.SetActiveRecursively(true);
			UI_AboutPanel.SetActiveRecursively(false);
		}
		else if(aNextState == SCENE_COVER_ABOUT)
		{
			UI_BackgroundPanel.SetActiveRecursively(true);
			UI_ForegroundPanel.SetActiveRecursively(true);
			UI_AnimationPanel.SetActiveRecursively(true);
			UI_MainPanel.SetActiveRecursively(false);
			UI_HelpPanel.SetActiveRecursively(false);
			UI_AboutPanel.SetActiveRecursively(true);
			StopBackgroundMusic();
		}
		
		m_State = aNextState;
	}

	/// <summary>
	/// Both the return commands go back to the menu state. Start leaves the scene instead of
	/// changing state.
	/// </summary>
	public override void Message(GameObject aObj, MUIMessage.UICommand aCommand, string aData)
	{
		if(aCommand == MUIMessage.UICommand.UI_COMMAND_COVER_LOAD)
		{
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_COVER_START)
		{
			NextScene();
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_COVER_ABOUT)
		{
			SetState(SCENE_COVER_ABOUT);
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_COVER_ABOUT_RETURN)
		{
			SetState(SCENE_COVER_MENU);
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_COVER_HELP)
		{
			SetState(SCENE_COVER_HELP);
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_COVER_HELP_RETURN)
		{
			SetState(SCENE_COVER_MENU);
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_COVER_HELP_NEXT)
		{
			// Next reports false when there is no further lesson, and the scene then falls back to
			// the menu.
			bool b_next = UI_HelpPanel.GetComponentInChildren<UITeaching>().Next();
			if(!b_next)
			{
				SetState(SCENE_COVER_MENU);
			}
		}
		else if(aCommand == MUIMessage.UICommand.UI_COMMAND_COVER_EXIT)
		{
			Application.Quit();
		}
	}

	
	public void PlayCG()
	{
		// The movie plays first and cover setup follows, which replays the slide and redoes the layout.
		Handheld.PlayFullScreenMovie("splash.m4v", Color.black, FullScreenMovieControlMode.CancelOnInput);
		// Handheld.PlayFullScreenMovie is used with CancelOnInput, so a touch ends the movie
		// early.
		CoverStart();
	}
	
	public void NextScene()
	{
		// Loads the scene at build index 2 in the build settings.
		Application.LoadLevel(2);
	}
	
	public void PlayBackgroundMusic()
	{
		// Music plays only when the player's sound setting is on and an AudioSource is attached.
		// The clip loops until StopBackgroundMusic or a state without music.
		if(PlayerInfo.Sound && this.audio != null)
		{
			this.audio.loop = true;
			this.audio.clip = CoverBackgroundMusic;
			this.audio.Play();
		}
	}
	
	public void StopBackgroundMusic()
	{
		if(this.audio != null)
		{
			this.audio.Stop();
		}
	}
}
