// Starts the game scene, or with "tools" the tools scene, then reads one command a line from
// standard input; each command is followed by one frame. End of input quits, saving the prefs.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		Shell shell = args.Length > 0 && args[0] == "tools" ? ToolsScene.Build() : GameScene.Build();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try { shell.Execute(line); }
			catch (Exception e) { Console.WriteLine("error: " + e); }
		}
		PlayerPrefs.Save();
	}
}
