// The host: does Unity's part for the game. It builds the level asked for, runs fixed frames, and turns each input line
// into an NGUI event, a key, a drag or a wait.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public class Game
{
	public TextWriter Out;
	public int Level;
	public bool Quit;

	public Game(int aWidth, int aHeight, TextWriter aOut)
	{
		Out = aOut;
		Screen.SetResolution(aWidth, aHeight, true);
		Application.QuitRequested = false;
		Application.RequestedLevel = -1;
		Prefabs.Register();
		Application.RequestedLevel = 1;
		Frame();
	}

	void Load(int aLevel)
	{
		Engine.ClearLevel();
		Engine.BeginBuild();
		if(aLevel == 1)
		{
			CoverLevel.Build();
		}
		else if(aLevel == 2)
		{
			MapLevel.Build();
		}
		else
		{
			HuntLevel.Build();
		}
		Level = Application.loadedLevel = aLevel;
		Out.WriteLine("level " + aLevel);
		Engine.EndBuild();
	}

	// Runs one frame; a level asked for is built once the frame ends, and its first frame runs at once.
	public void Frame()
	{
		do
		{
			if(Application.RequestedLevel >= 0)
			{
				Load(Application.RequestedLevel);
				Application.RequestedLevel = -1;
			}
			Engine.RunFrame();
			if(Application.QuitRequested && !Quit)
			{
				Quit = true;
				Out.WriteLine("quit");
			}
		}
		while(Application.RequestedLevel >= 0 && !Quit);
	}

	// The active object with this name, or with this path of names ("Row1/Button"); "AreaButton[2]" is the third of
	// that name.
	public static GameObject Find(string aPath)
	{
		int tSkip = 0;
		if(aPath.EndsWith("]"))
		{
			tSkip = int.Parse(aPath.Substring(aPath.LastIndexOf('[') + 1).TrimEnd(']'));
			aPath = aPath.Substring(0, aPath.LastIndexOf('['));
		}
		string[] tNames = aPath.Split('/');
		foreach(GameObject tRoot in Engine.Roots)
		{
			foreach(Transform t in tRoot.GetComponentsInChildren<Transform>())
			{
				Transform tUp = t;
				int i = tNames.Length - 1;
				while(i >= 0 && tUp != null && tUp.gameObject.name == tNames[i])
				{
					tUp = tUp.parent;
					i--;
				}
				if(i < 0 && tSkip-- == 0)
				{
					return t.gameObject;
				}
			}
		}
		return null;
	}

	public void Command(string aLine)
	{
		string[] t = aLine.Split(new char[0], StringSplitOptions.RemoveEmptyEntries);
		if(t.Length == 0)
		{
			return;
		}
		int tFrames = 1;
		GameObject tObj = t.Length > 1 ? Find(t[1]) : null;
		if((t[0] == "click" || t[0] == "press" || t[0] == "release") && tObj == null)
		{
			Out.WriteLine("no active object " + (t.Length > 1 ? t[1] : ""));
		}
		else if(t[0] == "click")
		{
			tObj.SendMessage("OnClick");
		}
		else if(t[0] == "press" || t[0] == "release")
		{
			tObj.SendMessage("OnPress", t[0] == "press");
		}
		else if(t[0] == "key")
		{
			Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), t[1], true));
		}
		else if(t[0] == "drag")
		{
			Input.SetAxis("Mouse X", float.Parse(t[1], CultureInfo.InvariantCulture));
			Input.SetAxis("Mouse Y", float.Parse(t[2], CultureInfo.InvariantCulture));
		}
		else if(t[0] == "wait")
		{
			tFrames = Math.Max(1, (int)Math.Round(float.Parse(t[1], CultureInfo.InvariantCulture) / Engine.FrameTime));
		}
		else if(t[0] == "look")
		{
			Out.Write(Look());
		}
		else
		{
			Out.WriteLine("unknown command: " + aLine);
		}
		for(int i = 0; i < tFrames && !Quit; i++)
		{
			Frame();
		}
	}

	// Every active object of the level, indented by depth, with its world position and what it shows.
	public static string Look()
	{
		StringBuilder tText = new StringBuilder();
		foreach(GameObject tRoot in Engine.Roots)
		{
			Look(tRoot.transform, 0, tText);
		}
		return tText.ToString();
	}

	static void Look(Transform aNode, int aDepth, StringBuilder aText)
	{
		if(!aNode.gameObject.active)
		{
			return;
		}
		aText.Append(new string(' ', aDepth * 2)).Append(aNode.gameObject.name).Append(' ').Append(aNode.position.ToString());
		UILabel tLabel = aNode.GetComponent<UILabel>();
		UISprite tSprite = aNode.GetComponent<UISprite>();
		if(tLabel != null)
		{
			aText.Append(" \"").Append(tLabel.text).Append('"');
		}
		if(tSprite != null)
		{
			aText.Append(" [").Append(tSprite.spriteName).Append(']');
		}
		aText.AppendLine();
		for(int i = 0; i < aNode.childCount; i++)
		{
			Look(aNode.GetChild(i), aDepth + 1, aText);
		}
	}
}
