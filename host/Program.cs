using System;

public static class Program
{
	// Optional argument: the screen size, WIDTHxHEIGHT (1280x720 when none). Commands come one a line on standard input.
	public static void Main(string[] aArgs)
	{
		int tWidth = 1280, tHeight = 720;
		if(aArgs.Length > 0)
		{
			string[] tSize = aArgs[0].Split('x');
			tWidth = int.Parse(tSize[0]);
			tHeight = int.Parse(tSize[1]);
		}
		Game tGame = new Game(tWidth, tHeight, Console.Out);
		string tLine;
		while(!tGame.Quit && (tLine = Console.ReadLine()) != null)
		{
			tGame.Command(tLine);
		}
	}
}
