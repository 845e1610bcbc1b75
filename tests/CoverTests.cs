/*
 * Drives the cover menu through Play scripts of clicks, key presses and waits. It checks the
 * button and ad layout for each screen size, the title for each language, the slide of the cover
 * halves, and the Start, Help and About buttons. Escape closes the panels, and Escape at the bare
 * menu quits. Each test builds a new Play, optionally with a script, screen width, height and
 * language; Do runs further lines on the same game. Play.Find, Text and Sprite read objects back
 * by name, and Find gives null for an object that is absent.
 */
using UnityEngine;
using Xunit;

public class CoverTests
{
	/// <summary>
	/// Returns the named object's local y, or its local y scale when aScale is set; a missing
	/// object throws here, because Find's result is used unchecked.
	/// </summary>
	static float Y(string aName, bool aScale = false)
	{
		Transform t = Play.Find(aName).transform;
		return aScale ? t.localScale.y : t.localPosition.y;
	}

	[Fact]
	public void MenuLayoutByWidthBandAndTitleByLanguage()
	{
		new Play();
		// At the default screen size the buttons sit 110 apart (-55, -165, -275) and the ads are
		// 90 and 85 high. At 800 by 480 they close up to 65 apart and both ads drop to 40, with
		// UpAd at y 220.
		Assert.Equal(new float[]{ -55f, -165f, -275f, 90f, 85f }, new float[]{ Y("StartButton"), Y("HelpButton"), Y("AboutButton"), Y("UpAd", true), Y("DownAd", true) });
		Assert.Equal("TitleEn", Play.Sprite("Title"));
		Assert.Null(Play.Find("HelpPanel"));
		Assert.Null(Play.Find("AboutPanel"));
		// Rebuilding with Chinese switches the title sprite from TitleEn to TitleCn; no panel is
		// open at the start.
		new Play(null, 800, 480, SystemLanguage.Chinese);
		Assert.Equal(new float[]{ -32f, -97f, -162f, 40f, 40f, 220f }, new float[]{ Y("StartButton"), Y("HelpButton"), Y("AboutButton"), Y("UpAd", true), Y("DownAd", true), Y("UpAd") });
		Assert.Equal("TitleCn", Play.Sprite("Title"));
	}

	[Fact]
	public void CoverHalvesSlideThreeQuartersOfTheHeight()
	{
		// After 1.1 s on an 800 by 480 screen the halves have reached +480 and -480.
		Play tPlay = new Play("wait 1.1", 800, 480);
		Assert.Equal(new Vector3(0f, 480f, 0f), Play.Find("UpSprite").transform.localPosition);
		Assert.Equal(new Vector3(0f, -480f, 0f), Play.Find("DownSprite").transform.localPosition);

		// After the movie the halves close and slide again, and the about content keeps its size.
		CoverScene tScene = Play.Find("CoverScene").GetComponent<CoverScene>();
		Vector3 tAboutScale = tScene.UI_AboutContent.transform.localScale;
		tScene.PlayCG();
		tPlay.Do("wait 0.5");
		// Half a second into the second slide the upper half must lie between 121 and 479, so it
		// moves over frames rather than jumping.
		Assert.InRange(Play.Find("UpSprite").transform.localPosition.y, 121f, 479f);
		tPlay.Do("wait 0.6");
		// By 1.1 s the lower half is back at -480, the same end point as the first slide.
		Assert.Equal(new Vector3(0f, -480f, 0f), Play.Find("DownSprite").transform.localPosition);
		Assert.Equal(tAboutScale, tScene.UI_AboutContent.transform.localScale);
	}

	[Fact]
	public void StartLoadsTheMap()
	{
		// Level 2 is the map here, as the map tests' Escape back to level 1 also shows.
		Assert.Equal(2, new Play("click StartButton").Game.Level);
	}

	[Fact]
	public void HelpPagesLessonZeroAndReturnsToTheMenu()
	{
		Play tPlay = new Play("click HelpButton");
		// Lesson lines start with a one-character speaker code that the label leaves out, hence
		// Substring(1).
		Assert.Equal(UITeaching.TeachingInfoEn[0][0].Substring(1), Play.Text("TeachInfoLab"));
		// One Next click per line of lesson 0 closes the lesson and brings the menu buttons back.
		for(int i = 0; i < UITeaching.TeachingInfoEn[0].Length; i++)
		{
			tPlay.Do("click NextButton");
		}
		Assert.NotNull(Play.Find("StartButton"));
		Assert.Null(Play.Find("HelpPanel"));
	}

	[Fact]
	public void AboutReturnAndEscapeBackToTheMenuThenQuit()
	{
		Play tPlay = new Play("click AboutButton");
		Assert.NotNull(Play.Find("AboutContent"));
		Assert.Null(Play.Find("StartButton"));
		// The About return button, and Escape from the about or help panel, each lead back to the
		// menu without setting Quit.
		foreach(string tOpen in new string[]{ "click AboutReturn", "click AboutButton\nkey Escape", "click HelpButton\nkey Escape" })
		{
			tPlay.Do(tOpen);
			Assert.NotNull(Play.Find("StartButton"));
			Assert.Null(Play.Find("AboutPanel"));
			Assert.Null(Play.Find("HelpPanel"));
			Assert.False(tPlay.Game.Quit);
		}
		// Escape with no panel open is the only case that quits, and it writes "quit" to Out.
		tPlay.Do("key Escape");
		Assert.True(tPlay.Game.Quit);
		Assert.Contains("quit", tPlay.Out.ToString());
	}
}
