// The host's part: loads the player preferences, starts the game on its first scene, splash (or the
// scene named after the prefs file), and feeds it one command a line from standard input, printing
// what the game prints.
using System;
using System.Globalization;
using UnityEngine;

static class Program
{
	const string Commands = "commands: wait SECONDS | click X Y | tap NAME | drag NAME DX DY | swipe X1 Y1 X2 Y2 | key NAME | screen";

	static int Main(string[] args)
	{
		string prefs = args.Length > 0 ? args[0] : "playerprefs.txt";
		Host.Reset();
		Host.LoadPrefs(prefs);
		Host.Load(args.Length > 1 ? args[1] : "splash");
		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			string error = Run(w);
			if (error != null) Console.WriteLine(error);
		}
		Host.SavePrefs(prefs);
		return 0;
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static string Run(string[] w)
	{
		try
		{
			switch (w[0] + "/" + (w.Length - 1))
			{
				case "wait/1": Host.Wait(F(w[1])); return null;
				case "click/2": Host.Click(F(w[1]), F(w[2])); return null;
				case "tap/1": return Host.Tap(w[1]);
				case "drag/3": return Host.Drag(w[1], F(w[2]), F(w[3]));
				case "swipe/4": Host.Swipe(F(w[1]), F(w[2]), F(w[3]), F(w[4])); return null;
				case "key/1": return Host.Key(w[1]) ? null : "unknown key " + w[1];
				case "screen/0": foreach (string l in Host.ScreenLines()) Console.WriteLine(l); return null;
			}
		}
		catch (FormatException) { }
		return "unknown command: " + string.Join(" ", w) + "\n" + Commands;
	}
}
