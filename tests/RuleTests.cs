/*
 * Checks the rules with little or no UI: parsing and printing area info, how lesson lines set the
 * speaker portrait in Chinese, and the return codes and balances of area entry and weapon and item
 * purchases.
 */
using System;
using UnityEngine;
using Xunit;

public class RuleTests
{
	[Fact]
	public void AreaInfoRoundTripAndBadInput()
	{
		HuntingAreaInfo a = new HuntingAreaInfo(), b = new HuntingAreaInfo();
		// The fields, split by '/', are State, Level, Rang, Cost, IsCash and the two parts of Pos;
		// ToString must give a string that Init reads back the same.
		a.Init("3/10/5/20/True/0.5/-0.25");
		b.Init(a.ToString());
		Assert.Equal(new object[]{ 3, 10, 5, 20, true, new Vector2(0.5f, -0.25f) }, new object[]{ b.State, b.Level, b.Rang, b.Cost, b.IsCash, b.Pos });
		// Six fields throw IndexOutOfRangeException and a non-number throws FormatException, so
		// Init has no fallback.
		Assert.Throws<IndexOutOfRangeException>(() => a.Init("1/2/3/4/True/0"));
		Assert.Throws<FormatException>(() => a.Init("1/x/3/4/True/0/0"));
	}

	[Fact]
	public void SpeakerCodeSetsThePortraitAndIsStrippedInChinese()
	{
		new Play("click HelpButton", 1280, 720, SystemLanguage.Chinese);
		// The first character of a line picks the portrait, as in "HeadIcon" + code, and the label
		// shows the rest.
		Assert.Equal(new string[]{ "HeadIcon1", UITeaching.TeachingInfoCn[0][0].Substring(1) }, new string[]{ Play.Sprite("HeadIcon"), Play.Text("TeachInfoLab") });
		Play tPlay = new Play("click StartButton\nwait 2", 1280, 720, SystemLanguage.Chinese);
		string[] tLines = UITeaching.TeachingInfoCn[1];
		for(int i = 0; i < tLines.Length; i++)
		{
			Assert.Equal(new string[]{ "HeadIcon" + tLines[i][0], tLines[i].Substring(1) }, new string[]{ Play.Sprite("HeadIcon"), Play.Text("TeachInfoLab") });
			// Two fixed lines are also checked by their first character, so no code or marker is
			// left in front of the text.
			Assert.StartsWith(i == 7 ? "嘿" : i == 8 ? "在" : "", Play.Text("TeachInfoLab"));
			// Next is clicked only for the first eight lines, so the last line stays shown until
			// the click after the loop.
			if(i < 8)
			{
				tPlay.Do("click NextButton\nwait 1");
			}
		}
		UILabel tLabel = Play.Find("TeachInfoLab").GetComponent<UILabel>();
		tPlay.Do("click NextButton");
		Assert.Null(Play.Find("TeachingPanel"));
		// Closing the panel leaves the label holding the last line.
		Assert.Equal(tLines[8].Substring(1), tLabel.text);
		Assert.True(Play.Info.m_IsTeaching[1]);
	}

	[Fact]
	public void EntryPurchaseAndItemRules()
	{
		new Play();
		PlayerInfo p = Play.Info;
		HuntingAreaInfo tArea = new HuntingAreaInfo();
		tArea.Init("1/2/100/50/True/0/0");
		p.Cash = 49;
		// Area level 2 and cost 50 in cash. At the default level the result is -2, the level 2
		// with 49 cash gives -1, so the level is checked before the cash.
		Assert.Equal(-2, p.EntryHuntingArea(tArea));
		p.Level = 2;
		Assert.Equal(-1, p.EntryHuntingArea(tArea));
		p.Cash = 60;
		// With 60 cash the entry succeeds and takes 50 in cash, leaving 10, while money stays 500.
		Assert.Equal(new int[]{ 0, 10, 500 }, new int[]{ p.EntryHuntingArea(tArea), p.Cash, p.Money });
		p.Money = 5000;
		// Selecting weapon 3 before it is owned leaves weapon 0 selected; buying it with money but
		// no cash gives -1.
		p.SetCurrentWeapon(3);
		Assert.Equal(new int[]{ 0, -1, 5000 }, new int[]{ p.GetCurrentWeapon(), p.BuyWeapon(p.GetWeapon(3)), p.Money });
		p.Cash = 300;
		// 300 cash buys weapon 3 and leaves 0. A second buy of the owned weapon also returns 0 and
		// takes nothing.
		Assert.Equal(new object[]{ 0, 0, 0, 5000, true }, new object[]{ p.BuyWeapon(p.GetWeapon(3)), p.BuyWeapon(p.GetWeapon(3)), p.Cash, p.Money, p.GetWeapon(3).IsOwned });
		p.Cash = 80;
		Assert.False(p.UseItem(3));
		// Item 3 costs 80 cash: the first buy leaves 0, and the second returns -3. Each use takes
		// one away, and using with none left gives false.
		Assert.Equal(new int[]{ 0, -3, 1, 0 }, new int[]{ p.BuyItem(p.GetItem(3)), p.BuyItem(p.GetItem(3)), p.GetItemCount(3), p.Cash });
		Assert.True(p.UseItem(3));
		Assert.Equal(0, p.GetItemCount(3));
		Assert.False(p.UseItem(3));
	}
}
