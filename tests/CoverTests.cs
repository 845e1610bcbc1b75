using UnityEngine;
using Xunit;

public class CoverTests
{
	[Fact]
	public void HelpPagesLessonZeroAndReturnsToTheMenu()
	{
		Play tPlay = new Play("click HelpButton");
		Assert.Equal(UITeaching.TeachingInfoEn[0][0].Substring(1), Play.Text("TeachInfoLab"));
		for(int i = 0; i < UITeaching.TeachingInfoEn[0].Length; i++)
		{
			tPlay.Do("click NextButton");
		}
		Assert.NotNull(Play.Find("StartButton"));
		Assert.Null(Play.Find("HelpPanel"));
	}
}
