/*
 * Checks the shop: the panel slides in and out, and each tab lists its rows. Buying and equipping
 * a weapon and buying an item change the balances and survive a reload of the saved file. Short
 * money, short cash and an item at its limit each show a pop.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// Reads a row's button label, such as "Buy", "Equipped" or an item's count over its limit.
	/// </summary>
	static string Label(int aRow)
	{
		return Play.Text("Row" + aRow + "/Button/Label");
	}

	[Fact]
	public void ShopSlidesInAndOut()
	{
		Play tPlay = new Play("click StartButton\nclick ShopButton\nwait 0.5");
		// After 0.5 s the panel has slid to x 0; the exit button removes it within 0.4 s.
		Assert.Equal(0f, Play.Find("ShopPanel").transform.localPosition.x);
		tPlay.Do("click ShopExitButton\nwait 0.4");
		Assert.Null(Play.Find("ShopPanel"));
		// Escape starts the slide out, so 0.1 s later the panel is still shown at x > 0, and it is
		// gone 0.3 s after that.
		tPlay.Do("click ShopButton\nwait 0.5\nkey Escape\nwait 0.1");
		Assert.True(Play.Find("ShopPanel").transform.localPosition.x > 0f);
		tPlay.Do("wait 0.3");
		Assert.Null(Play.Find("ShopPanel"));
		// Escape on the map with the shop closed goes back to level 1.
		tPlay.Do("key Escape");
		Assert.Equal(1, tPlay.Game.Level);
	}

	[Fact]
	public void TabsListTheirRows()
	{
		Play tPlay = new Play("click StartButton\nclick ShopButton");
		// "@" prices are paid in money and "$" prices in cash: SVD at @1500 takes 1500 money
		// below, and weapon 3 at $300 takes 300 cash in the rule tests.
		Assert.Equal(new string[]{ "SVD", "@1500", "Buy", "Equipped", "$300" }, new string[]{ Play.Text("Row1/Name"), Play.Text("Row1/Price"), Label(1), Label(0), Play.Text("Row3/Price") });
		tPlay.Do("click ItemTab");
		Assert.Null(Play.Find("ShopWeaponPanel"));
		// Item labels read count over limit, so "0/9" means none owned out of nine.
		Assert.Equal(new string[]{ "Time +30s", "@100", "0/9", "$200" }, new string[]{ Play.Text("Row0/Name"), Play.Text("Row0/Price"), Label(0), Play.Text("Row6/Price") });
		tPlay.Do("click ServiceTab");
		Assert.Null(Play.Find("ShopItemPanel"));
		Assert.Equal("Watch", Label(0));
		tPlay.Do("click WeaponTab");
		Assert.Null(Play.Find("ShopServicePanel"));
		Assert.Equal("SVD", Play.Text("Row1/Name"));
	}

	[Fact]
	public void BuyEquipAndBuyAnItemAreSaved()
	{
		Play tPlay = new Play();
		Play.Info.Money = 2000;
		Play.Info.Level = 3;
		// The two Skip clicks close the map and shop lessons; buying SVD takes 2000 down to 500
		// and turns its label to "Equip".
		tPlay.Do("click StartButton\nclick SkipButton\nclick ShopButton\nclick SkipButton\nclick Row1/Button");
		Assert.Equal(new object[]{ 500, true, "Equip" }, new object[]{ Play.Info.Money, Play.Info.GetWeapon(1).IsOwned, Label(1) });
		tPlay.Do("click Row1/Button");
		// A second click on an owned weapon equips it without charging, and weapon 0 goes back to
		// "Equip".
		Assert.Equal(new object[]{ 500, 1, "Equipped", "Equip" }, new object[]{ Play.Info.Money, Play.Info.GetCurrentWeapon(), Label(1), Label(0) });
		tPlay.Do("click ItemTab\nclick Row0/Button");
		Assert.Equal(new object[]{ 400, 1, "1/9" }, new object[]{ Play.Info.Money, Play.Info.GetItemCount(0), Label(0) });
		PlayerPrefs.FilePath = PlayerPrefs.FilePath;
		PlayerInfo.Reset();
		PlayerInfo tRead = PlayerInfo.Instance();
		// After re-reading the file, money 400 (500 less item 0 at @100), level 3, the owned and
		// equipped SVD, one item 0 and the unlocked desert are all kept.
		Assert.Equal(new object[]{ 400, 3, true, 1, 1, 1, 0 }, new object[]{ tRead.Money, tRead.Level, tRead.GetWeapon(1).IsOwned, tRead.GetCurrentWeapon(), tRead.GetItemCount(0), tRead.GetHuntingArea()[1].State, tRead.GetHuntingArea()[2].State });
		Assert.Equal(new bool[]{ false, true, true, false, false }, tRead.m_IsTeaching);
	}

	[Fact]
	public void MoneyCashAndLimitPopsAndTheVideoOffer()
	{
		Play tPlay = new Play("click StartButton\nclick ShopButton\nclick Row1/Button");
		// SVD with only 500 money shows pop 0 and buys nothing.
		Assert.Equal(SceneManager.PopInfo[0][1], Play.Text("PopLab"));
		Assert.Equal(new object[]{ 500, false }, new object[]{ Play.Info.Money, Play.Info.GetWeapon(1).IsOwned });
		// Weapon 3 with no cash shows pop 2 and opens the service panel.
		tPlay.Do("click Row3/Button");
		Assert.Equal(SceneManager.PopInfo[2][1], Play.Text("PopLab"));
		Assert.False(Play.Info.GetWeapon(3).IsOwned);
		Assert.NotNull(Play.Find("ShopServicePanel"));
		// The first service row with 7 cash leaves the cash at 7.
		Play.Info.Cash = 7;
		tPlay.Do("click Row0/Button");
		Assert.Equal(7, Play.Info.Cash);
		Play.Info.Cash = 50;
		// 50 cash buys item 1 once and leaves 0 cash at "1/1". The second click shows pop 3 and
		// keeps the item panel, unlike the cash case above.
		tPlay.Do("click ItemTab\nclick Row1/Button\nclick Row1/Button");
		Assert.Equal(SceneManager.PopInfo[3][1], Play.Text("PopLab"));
		Assert.Equal(new object[]{ 0, 1, "1/1" }, new object[]{ Play.Info.Cash, Play.Info.GetItemCount(1), Label(1) });
		Assert.NotNull(Play.Find("ShopItemPanel"));
	}
}
