/*
 * Shows tutorial lines one at a time in a label, with a speaker head icon and an optional help
 * picture. OnEnable finds the scene objects by name, scales and positions them for the screen
 * width, and resets both indices. SetLesson then picks the text table from the player's language,
 * selects a lesson row and shows its first line. Each call to Next moves one line further and
 * returns false once the row is exhausted. setText strips a one-character speaker prefix and swaps
 * the head sprite, and a TypewriterEffect component can be attached again for each line.
 */
using UnityEngine;

public class UITeaching : MonoBehaviour
{	
	/// <summary>
	/// 教学内容
	/// </summary>
	public static string[][] TeachingInfoEn = new string[][] {
		
		//选择教学
		new string[]{
			"1For now,4 scenes opened,they are Valley,Desert,Ravine and Forest.",
			"1Please change your weapon,enter in order.",
			"1Every map marks the requirements for entering it which included level, firing ranges and price.",
			"1Store sells gun,supplies and EX-item.",
			"1EX-item makes the game more fun.",
			"1Swiping the screen to aim,enjoy the shooting moment.",
		},

		
		//对话
		new string[]{
			"0Hi,boss,roast dinosaur for lunch?",
			"1Be careful.",
			"1 My precious are for study not chicks to eat.",
			"0Come on, they are chicks to me.",
			"1Stop.",
			"1I divide it into several areas to test you.",
			"1Don`t let me down.",
			"0Be easy boss,I work hard for money.",
			"1For now,4 scenes opened,they are Valley,Desert,Ravine,Forest.I advice you to enter in order.",
			"0 Don't look down on me.",
			"1 Before enter senior areas, you must update your weapons to shoot dinosaurs.",
		},
		//商店教学
		new string[]{
			"1Gun,medicine and kits are available in store.",
			"1 I will give this M16A4 as a gift for free. Buy yourself other items in store when you need.",
			"1 You can sell dinosaurs for coins with me as well.",
			"0Too covetous.",
			"1 Huh! My research requires lots of money!",
		},
		//观看点击展板出现枪械说明
		new string[]{
			"1Board publishes entry requirements,firing range,price and level.",
			"0OK.",
		},

		//准备射击
		new string[]{
			"1Aiming key and knapsack are on the sides.",
			"1Purchased properties are in the knapsack.",
			"1Aiming then press aim key to open sniper.",
			"1Adjust then press shoot key on the lower right.",
			"1Head is weakness,aim to increase mortality.",
			"0Ok boss,roast dinosaur for lunch!",
		},
	};

	
	/// <summary>
	/// Same lesson order as the English table, but rows can differ in length (the dialogue row has
	/// 9 lines here and 11 in English). Next therefore measures the row of the active table.
	/// </summary>
	public static string[][] TeachingInfoCn = new string[][] {
		
		//选择教学
		new string[]{
			"1目前开放了4个场景，分别是幼龙领地，黄金沙漠，死亡山谷，迷雾森林。",
			"1请按照顺序提升武器后进入。",
			"1地图标注了进入需求，包括等级，射程要求，金币消费量。",
			"1商店可以购买枪械、补给品和增强道具。",
			"1增强道具能显著提高游戏性。",
			"1射击画面滑动控制准星，瞄准后点击射击键就可以带来狙击的爽快感。",
		},

		
		//对话
		new string[]{
			"0 嗨，Sven，今天的午餐是烤恐龙肉吗？",
			"1Shark，收起你的漫不经心吧。",
			"1我研究的宝贝们可不是任人屠宰的小鸡。",
			"0得了吧，跟我比他们就是小鸡。",
			"1别说废话了，看我传给你岛屿地图。",
			"1目前只开放了4个场景，分别是幼龙领地，黄金沙漠，死亡山谷，迷雾森林。",
			"1我推荐你按照这个顺序一点点进入。",
			"0嘿，不要小瞧我。",
			"1在高级地区你没有更换装备是打不到他们的。这是忠告。",
		},
		//商店教学
		new string[]{
			"1商店中包括枪械，药品和其他装备。",
			"1除了M16A4我送给你，其他的我都不能无偿给你。",
			"1但你可以抓恐龙来我这换钱购买装备。",
			"0Sven你太吝啬了。",
			"1哼，我的研究不用钱吗？",
		},
		//观看点击展板出现枪械说明
		new string[]{
			"1面板上写了进入要求，包括等级，射程，消费额。",
			"0好的。",
		},

		//准备射击
		new string[]{
			"1分列两边的是瞄准键和背包。",
			"1道具购买后都会放在背包里。",
			"1当瞄准完毕后点击瞄准键打开狙击镜。",
			"1再次微调后点击右下的发射键。",
			"1恐龙们的基础弱点在头部，尽可能的瞄准头效率会提高很多。",
			"0好的boss，一会就吃烤恐龙肉了！",
		},
	};

	/// <summary>
	/// These references are looked up by name in OnEnable, not assigned in the inspector.
	/// </summary>
	GameObject m_View;
	GameObject m_Info;
	GameObject m_Head;
	GameObject UI_TeachView;
	GameObject UI_TeachInfo;
	GameObject UI_TeachNextButton;
	GameObject UI_TeachSkipButton;
	
	/// <summary>
	/// Refers to either TeachingInfoCn or TeachingInfoEn. It is only set in SetLesson, so Next
	/// needs SetLesson to have run first.
	/// </summary>
	private string[][] m_TeachingInfo;
	
	/// <summary>
	/// These sprite names are indexed by line within the lesson (m_InfoIndex), not by lesson. They
	/// are only read when IsView is true.
	/// </summary>
	private string[] m_TeachingView = new string[]{
		"Help",
		"Help",
		"Help1",
		"Help2",
		"Help2",
		"Help4"
	};
	
	private int m_TeachingIndex;
	
	private int m_InfoIndex;
	
	/// <summary>
	/// SetLesson overwrites this flag with its own argument.
	/// </summary>
	public bool IsTypewriterEffect = true;
	
	public bool IsView = false;
	
	/// <summary>
	/// Use this for initialization.
	/// </summary>
	void Start () {

	}
	
	void OnEnable()
	{
		// UI_TeachInfo is set to this object, so the name lookups only run on the first enable.
		if(UI_TeachInfo == null)
		{
			m_Info = GameObject.Find("TeachInfoLab");
			m_Head = GameObject.Find("HeadIcon");
			m_View = GameObject.Find("CurrentView");
			UI_TeachInfo = gameObject;
			UI_TeachView = GameObject.Find("HelpView");
			UI_TeachNextButton = GameObject.Find("NextButton");
			UI_TeachSkipButton = GameObject.Find("SkipButton");
		}
		
		InitUI();
		
		// Resetting the indices does not redraw the label; the text changes only on the next
		// SetLesson or Next.
		m_TeachingIndex = 0;
		m_InfoIndex = 0;
	
	}

	void InitUI()
	{
		// Widths under 800 keep 0.4. For example, 1280 falls in the 1280–2048 band and gives 1.2,
		// and 1000 gives 1.0. Both values are equal in every band.
		float view_scale = 0.4f;
		float scale = 0.4f;
		if(Screen.width >= 800 && Screen.width < 960)
		{
			view_scale = 0.8f;
			scale = 0.8f;
		}
		else if(Screen.width >= 960 && Screen.width < 1024)
		{
			view_scale = 1.0f;
			scale = 1.0f;
		}
		else if(Screen.width >= 1024 && Screen.width < 1280)
		{
			view_scale = 1.0f;
			scale = 1.0f;
		}
		else if(Screen.width >= 1280 && Screen.width < 2048)
		{
			view_scale = 1.2f;
			scale = 1.2f;
		}
		else if(Screen.width >= 2048)
		{
			view_scale = 2.0f;
			scale = 2.0f;
		}
		
		UI_TeachInfo.transform.localScale = new Vector3(scale, scale, 1f);
		// This uses integer arithmetic. For a height of 640, -640*2/6 gives a y of -213.
		UI_TeachInfo.transform.localPosition = new Vector3(0, -Screen.height * 2/6 , UI_TeachInfo.transform.localPosition.z);
		
		UI_TeachView.transform.localScale = new Vector3(scale,scale,1f);
		UI_TeachView.transform.localPosition = new Vector3(0,Screen.height/8,UI_TeachView.transform.localPosition.z);
		
		
		UI_TeachNextButton.transform.localScale = new Vector3(view_scale,view_scale,1f);
		// For a 1280×640 screen, x = 1280*3.3/8 = 528 and y = -640*3/8 = -240.
		UI_TeachNextButton.transform.localPosition = new Vector3(Screen.width * 3.3f/8, - Screen.height * 3/8, UI_TeachNextButton.transform.localPosition.z);
		
		UI_TeachSkipButton.transform.localScale = new Vector3(view_scale,view_scale,1f);
		UI_TeachSkipButton.transform.localPosition = new Vector3(Screen.width * 3.1f/8, - Screen.height * 0.5f/8, UI_TeachSkipButton.transform.localPosition.z);
	}
	
	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	void Update () {
	
	}
	
	/// <summary>
	/// 从教学模块开始讲解。
	/// </summary>
	/// <param name="aLesson">
	/// A <see cref="System.Int32"/>
	/// </param>
	public void SetLesson(int aLesson, bool aIsTypewriterEffect, bool aIsView)
	{
		// 0 selects Chinese and 1 selects English. Any other value leaves the previously chosen
		// table in place.
		if(PlayerInfo.Instance().PlayerLanguage == 0)//中文
		{
			m_TeachingInfo = TeachingInfoCn;
		}
		else if(PlayerInfo.Instance().PlayerLanguage == 1)//英文
		{
			m_TeachingInfo = TeachingInfoEn;
		}
		m_TeachingIndex = aLesson;
		m_InfoIndex = 0;
		IsTypewriterEffect = aIsTypewriterEffect;
		IsView = aIsView;
		
		// The first line of the lesson is shown at once, so the caller does not need to call Next
		// for it.
		setText(m_TeachingInfo[m_TeachingIndex][m_InfoIndex]);
		
		if(m_Info != null && IsTypewriterEffect == true)
		{
			if(m_Info.GetComponent<TypewriterEffect>() == null)
				m_Info.AddComponent<TypewriterEffect>();
		}
		// With the effect turned off, any attached TypewriterEffect is removed, so the label shows
		// the full text.
		if(IsTypewriterEffect == false)
		{
			Destroy(m_Info.GetComponent<TypewriterEffect>());
		}
		
		
		// Shows or hides the HelpView object and its children to match IsView.
		UI_TeachView.SetActiveRecursively(IsView);
	}
	
	/// <summary>
	/// Gets the lesson.
	/// </summary>
	/// <returns>
	/// The lesson.
	/// </returns>
	public int GetLesson()
	{
		return m_TeachingIndex;
	}
	
	/// <summary>
	/// Next this instance.
	/// </summary>
	public bool Next()
	{
		// The index is advanced before the bounds check. For lesson 3, which has 2 lines, a call
		// made at index 1 reaches 2, is clamped back to 1 and returns false without changing the
		// text.
		m_InfoIndex ++;
		if(m_InfoIndex >= m_TeachingInfo[m_TeachingIndex].Length)
		{
			m_InfoIndex = m_TeachingInfo[m_TeachingIndex].Length -1;
			return false;
		}
		
		if(m_TeachingIndex >= m_TeachingInfo.Length)
		{
			
			return false;
		}
		setText(m_TeachingInfo[m_TeachingIndex][m_InfoIndex]);
		
		// When the component already exists, it is destroyed and a new one is added, so each new
		// line gets a fresh instance.
		if(IsTypewriterEffect == true)
		{
			if(m_Info.GetComponent<TypewriterEffect>() == null)
			{
				m_Info.AddComponent<TypewriterEffect>();
			}
			else
			{
				Destroy(m_Info.GetComponent<TypewriterEffect>());
				m_Info.AddComponent<TypewriterEffect>();
			}
		}
		return true;
		
	}

	
	/// <summary>
	/// Sets the text.
	/// </summary>
	/// <param name="aText">
	/// A <see cref="System.String"/>
	/// </param>
	private void setText(string aText)
	{
		// The first character is always dropped. For example, "0OK." shows "OK." with HeadIcon0.
		// If the prefix is neither '0' nor '1', the whole string is shown and the head sprite
		// stays as it was.
		string info = aText.Remove(0,1);
		
		UISprite head = m_Head.GetComponent<UISprite>();
		if(aText.StartsWith("0"))
		{
			head.spriteName = "HeadIcon0";
			m_Info.GetComponent<UILabel>().text = info;
		}
		else if(aText.StartsWith("1"))
		{
			head.spriteName = "HeadIcon1";
			m_Info.GetComponent<UILabel>().text = info;
		}
		else
		   m_Info.GetComponent<UILabel>().text = aText;
		
		// The help picture follows the line index, so it moves forward together with the text.
		if(IsView)
		   m_View.GetComponent<UISprite>().spriteName = m_TeachingView[m_InfoIndex];
	}
}
