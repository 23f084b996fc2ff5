using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game through the engine stand-in's host, as the example does.
static class Play
{
	// A fresh engine with the first-run tutorial already seen (unless asked for) and sceneNo set.
	public static void Reset(int sceneNo = 0, bool tutorial = false)
	{
		Host.Output = null;
		Host.Reset();
		if (!tutorial) PlayerPrefs.SetInt("tc", 5);
		if (sceneNo != 0) PlayerPrefs.SetInt("sceneNo", sceneNo);
	}

	// The scene loaded and run until its opening waits are over.
	public static void Load(string scene)
	{
		Host.Load(scene);
		Host.Wait(0.5f);
	}

	public static void Open(string scene, int sceneNo = 0)
	{
		Reset(sceneNo);
		Load(scene);
	}

	// The rect of the last frame's button (or texture) showing the named texture or text.
	public static Rect Find(string what, string kind = "button")
	{
		foreach (string line in Host.ScreenLines().Skip(1))
		{
			string[] w = line.Split(' ');
			if (w[0] != kind || string.Join(" ", w.Skip(4)).Replace("texture ", "") != what) continue;
			string[] size = w[3].Split('x');
			return new Rect(F(w[1]), F(w[2]), F(size[0]), F(size[1]));
		}
		throw new Exception(what + " is not on the screen:\n" + string.Join("\n", Host.ScreenLines()));
	}

	public static bool Shows(string what, string kind = "button")
	{
		return Host.ScreenLines().Skip(1).Any(l => l.StartsWith(kind + " ") && l.EndsWith(" " + what));
	}

	public static void Click(string what)
	{
		Rect r = Find(what);
		Host.Click(r.x + r.width / 2, r.y + r.height / 2);
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	public static void NoErrors() { Assert.Empty(Host.Errors); }
}
