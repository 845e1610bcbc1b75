/*
 * Checks the map screen: area names and unlocking by level, the detail board and its tween, paying
 * to enter an area, the pop messages for a low level, short money or the compound, the pass item,
 * and first-time lessons. Each test scripts a fresh Play and reads Play.Info and the labels back.
 */
using UnityEngine;
using Xunit;

public class MapTests
{
	static string[] Names = { "Training", "Desert", "Ravine", "Forest" };

	[Fact]
	public void MapShowsTheAreasAndUnlocksByLevel()
	{
		Play tPlay = new Play();
		Play.Info.Level = 3;
		tPlay.Do("click StartButton");
		for(int i = 0; i < 4; i++)
		{
			Assert.Equal(Names[i], Play.Text("AreaName[" + i + "]"));
			// At level 3 the first two areas have State 1 and the other two 0.
			Assert.Equal(i < 2 ? 1 : 0, Play.Info.GetHuntingArea()[i].State);
		}
		// The compare is on world position, not local.
		Assert.Equal(new Vector3(360f, 360f, 0f), Play.Find("AreaButton[1]").transform.position);
		Assert.Equal("500", Play.Text("MoneyLab"));
		Assert.Equal("Lv.3", Play.Text("LevelLab"));
		// Escape on the map goes back to the cover, level 1.
		tPlay.Do("key Escape");
		Assert.Equal(1, tPlay.Game.Level);
	}

	[Fact]
	public void DetailBoardOpensAndBackHidesItAfterItsTween()
	{
		Play tPlay = new Play("click StartButton\nclick AreaButton[2]\nwait 1\nclick DetailBackButton");
		// Area 2 reads name Ravine, cost 600, level 5 and range 200, with the view sprite
		// MapArea2.
		Assert.Equal(new string[]{ "Ravine", "600", "5", "200", "MapArea2" }, new string[]{ Play.Text("DetailName"), Play.Text("AreaCost"), Play.Text("AreaLv"), Play.Text("AreaRang"), Play.Sprite("AreaView") });
		tPlay.Do("wait 1.2");
		Assert.Null(Play.Find("DetailAreaPanel"));
	}

	[Fact]
	public void OkPaysTheCostAndEntersTheArea()
	{
		Play tPlay = new Play();
		Play.Info.Level = 3;
		tPlay.Do("click StartButton\nclick AreaButton[1]\nclick DetailOkButton");
		// Entering the desert from level 3 loads level 4 and takes 300 from the 500 start money,
		// leaving 200.
		Assert.Equal(4, tPlay.Game.Level);
		Assert.Equal(200, Play.Info.Money);
		Assert.Equal(1, Play.Info.HuntingGround);
	}

	[Fact]
	public void LevelMoneyAndCompoundPopsAndThePass()
	{
		Play tPlay = new Play("click StartButton\nclick AreaButton[2]\nclick DetailOkButton");
		// At the default level, Ravine's OK shows pop 1. At level 5 it shows pop 0 instead, since
		// 600 is more than the 500 money.
		Assert.Equal(SceneManager.PopInfo[1][1], Play.Text("PopLab"));
		Play.Info.Level = 5;
		// The pop stays for 1.4 s and is gone 0.2 s later.
		tPlay.Do("click DetailOkButton\nwait 1.4");
		Assert.Equal(SceneManager.PopInfo[0][1], Play.Text("PopLab"));
		tPlay.Do("wait 0.2");
		Assert.Null(Play.Find("PopPanel"));
		// The compound button shows pop 7 and leaves the level and money unchanged.
		tPlay.Do("click CompoundButton");
		Assert.Equal(SceneManager.PopInfo[7][1], Play.Text("PopLab"));
		Assert.Equal(new int[]{ 2, 500 }, new int[]{ tPlay.Game.Level, Play.Info.Money });
		// At level 1, after buying item 6, area 3 opens as level 6 with money still 500 and the
		// hunting ground set to 3.
		Play.Info.Level = 1;
		Play.Info.Cash = 200;
		Play.Info.BuyItem(Play.Info.GetItem(6));
		tPlay.Do("click AreaButton[3]\nclick DetailOkButton");
		Assert.Equal(new int[]{ 6, 500, 3 }, new int[]{ tPlay.Game.Level, Play.Info.Money, Play.Info.HuntingGround });
	}

	[Fact]
	public void FirstTimeLessonsShowOnceAndAreMarkedSeen()
	{
		Play tPlay = new Play("click StartButton\nwait 2");
		Assert.Equal(UITeaching.TeachingInfoEn[1][0].Substring(1), Play.Text("TeachInfoLab"));
		for(int i = 0; i < UITeaching.TeachingInfoEn[1].Length; i++)
		{
			tPlay.Do("click NextButton");
		}
		Assert.Null(Play.Find("TeachingPanel"));
		tPlay.Do("click AreaButton[0]\nwait 2");
		Assert.Equal(UITeaching.TeachingInfoEn[3][0].Substring(1), Play.Text("TeachInfoLab"));
		tPlay.Do("click SkipButton\nclick DetailBackButton\nwait 1.2\nclick ShopButton\nwait 2");
		Assert.Equal(UITeaching.TeachingInfoEn[2][0].Substring(1), Play.Text("TeachInfoLab"));
		tPlay.Do("click SkipButton");
		// Lessons 1 (map), 3 (detail board) and 2 (shop) are marked seen; 0 and 4 are not.
		Assert.Equal(new bool[]{ false, true, true, true, false }, Play.Info.m_IsTeaching);
		tPlay.Do("click ShopExitButton\nwait 0.5\nclick AreaButton[0]");
		Assert.Null(Play.Find("TeachingPanel"));
	}
}
