using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does, on fresh saved data, and drives it with the host's commands.
public class Play
{
	public Game Game;
	public StringWriter Out = new StringWriter();

	public Play(string aSetup = null, int aWidth = 1280, int aHeight = 720, SystemLanguage aLanguage = SystemLanguage.English)
	{
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "hunting-test-" + System.Guid.NewGuid().ToString("N") + ".txt");
		Application.SystemLanguageOverride = aLanguage;
		PlayerInfo.Reset();
		Game = new Game(aWidth, aHeight, Out);
		if(aSetup != null)
		{
			Do(aSetup);
		}
	}

	public static PlayerInfo Info { get { return PlayerInfo.Instance(); } }

	// Runs commands, one a line.
	public Play Do(string aCommands)
	{
		foreach(string tLine in aCommands.Split('\n'))
		{
			Game.Command(tLine);
		}
		return this;
	}

	public static GameObject Find(string aPath) { return Game.Find(aPath); }
	public static string Text(string aPath) { return Find(aPath).GetComponent<UILabel>().text; }
	public static string Sprite(string aPath) { return Find(aPath).GetComponent<UISprite>().spriteName; }
}
