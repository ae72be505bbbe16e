using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example afresh on a prefs file of its own and plays typed commands through it.</summary>
public static class Play
{
	public static string prefsFile;

	/// <summary>Drops the game's singletons, writes the prefs, and starts the example on them.</summary>
	public static void Start(string prefs = "", params string[] options)
	{
		Fresh(prefs);
		Program.Start(new[] { "--prefs", prefsFile, "--seed", "1" }.Concat(options).ToArray());
	}

	/// <summary>An empty engine and fresh singletons over a new prefs file of "key=value" words.</summary>
	public static void Fresh(string prefs = "")
	{
		PlayerParameters.reset();
		Game.reset();
		typeof(Shop).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		Configuration.isDialogShown = false;
		Configuration.progressFlag = false;
		SurvivalLevelManager.startFromWave = 1;
		EngineHost.Reset();
		prefsFile = Path.GetTempFileName();
		File.WriteAllText(prefsFile, prefs.Replace(' ', '\n'));
		EngineHost.prefsPath = prefsFile;
	}

	public static void Type(params string[] lines)
	{
		foreach (string line in lines) Assert.True(Program.Run(line), line);
	}

	/// <summary>What the commands print, for the lines such as `open url:`.</summary>
	public static string Output(params string[] lines)
	{
		TextWriter saved = Console.Out;
		StringWriter captured = new StringWriter();
		Console.SetOut(captured);
		try { Type(lines); }
		finally { Console.SetOut(saved); }
		return captured.ToString();
	}

	/// <summary>Plays ten frames at a time until the condition holds; false if it never does within the frames given.</summary>
	public static bool WaitFor(Func<bool> condition, int frames)
	{
		for (int waited = 0; waited < frames; waited += 10)
		{
			if (condition()) return true;
			Type("wait 10");
		}
		return condition();
	}

	/// <summary>Starts a game from the main menu's play button.</summary>
	public static void StartGame(string prefs = "HELP_IS_ALREADY_SHOW=1", params string[] options)
	{
		Start(prefs, options);
		Type("click " + At(Objects("PlayButton")[0]), "wait 5");
		Assert.Equal("game", EngineHost.sceneName);
	}

	public static int Pref(string key)
	{
		return PlayerPrefs.GetInt(key);
	}

	public static IEnumerable<GuiRecord> Drawn(string background)
	{
		return EngineHost.gui.Where(r => r.background == background);
	}

	public static bool Shows(string text)
	{
		return EngineHost.gui.Any(r => r.text == text);
	}

	/// <summary>The GUI point of a scene object's centre, as `screen` prints it.</summary>
	public static string At(GameObject go)
	{
		Vector3 s = Camera.main.WorldToScreenPoint(go.transform.position);
		return Math.Round(s.x) + " " + Math.Round(UnityEngine.Screen.height - s.y);
	}

	public static string At(string background)
	{
		Rect r = Drawn(background).First().rect;
		return Math.Round(r.x + r.width / 2) + " " + Math.Round(r.y + r.height / 2);
	}

	public static List<GameObject> Objects(string name)
	{
		return EngineHost.sceneObjects.Where(o => o.name == name).ToList();
	}
}
