using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The engine host's part: registers the scenes, loads main_menu and plays frames from commands
/// read one a line (click, press, move, release, key escape, wait, screen, quit).
/// </summary>
public static class Program
{
	/// <summary>Held pointers by finger, in GUI points, and the phase they have in the coming frame.</summary>
	static readonly SortedDictionary<int, (Vector2 point, TouchPhase phase)> pointers = new SortedDictionary<int, (Vector2, TouchPhase)>();
	static bool touch;
	static bool escape;

	public static int Main(string[] args)
	{
		Start(args);
		string line;
		while (!EngineHost.quitRequested && (line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit") break;
			Run(line);
		}
		return 0;
	}

	/// <summary>Reads the options, registers the scenes, loads main_menu and plays its first frames.</summary>
	public static void Start(string[] args)
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		int seed = 0;
		touch = false;
		pointers.Clear();
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--touch") touch = true;
			else if (args[i] == "--prefs") EngineHost.prefsPath = args[++i];
			else if (args[i] == "--seed") seed = int.Parse(args[++i]);
		}
		if (touch) Application.platform = RuntimePlatform.Android;
		UnityEngine.Random.InitState(seed);
		Scenes.Register();
		EngineHost.LoadScene(Configuration.LEVEL_MAIN_MENU);
		Frames(2);
	}

	/// <summary>Runs one command line; false, with a message, for one it does not know.</summary>
	public static bool Run(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || Run(w)) return true;
		Console.WriteLine("unknown command: " + line);
		return false;
	}

	static bool Run(string[] w)
	{
		int finger = 0;
		switch (w[0])
		{
			case "click":
				Vector2 p = Point(w);
				pointers[0] = (p, TouchPhase.Began);
				Frames(1);
				pointers[0] = (p, TouchPhase.Ended);
				Frames(1);
				return true;
			case "press":
				if (w.Length > 3) finger = int.Parse(w[3]);
				pointers[finger] = (Point(w), TouchPhase.Began);
				Frames(1);
				return true;
			case "move":
				if (w.Length > 3) finger = int.Parse(w[3]);
				if (!pointers.ContainsKey(finger)) return false;
				pointers[finger] = (Point(w), TouchPhase.Moved);
				Frames(1);
				return true;
			case "release":
				if (w.Length > 1) finger = int.Parse(w[1]);
				if (!pointers.ContainsKey(finger)) return false;
				pointers[finger] = (pointers[finger].point, TouchPhase.Ended);
				Frames(1);
				return true;
			case "key":
				if (w.Length < 2 || w[1] != "escape") return false;
				escape = true;
				Frames(1);
				return true;
			case "wait":
				Frames(w.Length > 1 ? int.Parse(w[1]) : 1);
				return true;
			case "screen":
				Screen();
				return true;
		}
		return false;
	}

	static Vector2 Point(string[] w)
	{
		return new Vector2(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture));
	}

	/// <summary>Plays frames; after each, a begun pointer is held still and an ended one is let go.</summary>
	static void Frames(int count)
	{
		for (int i = 0; i < count && !EngineHost.quitRequested; i++)
		{
			EngineHost.Step(Input());
			escape = false;
			foreach (int f in new List<int>(pointers.Keys))
			{
				if (pointers[f].phase == TouchPhase.Ended) pointers.Remove(f);
				else pointers[f] = (pointers[f].point, TouchPhase.Stationary);
			}
		}
	}

	static FrameInput Input()
	{
		FrameInput input = new FrameInput();
		if (escape) input.keys.Add(KeyCode.Escape);
		foreach (KeyValuePair<int, (Vector2 point, TouchPhase phase)> p in pointers)
		{
			Vector2 engine = new Vector2(p.Value.point.x, UnityEngine.Screen.height - p.Value.point.y);
			if (touch)
			{
				input.touches.Add(new Touch { fingerId = p.Key, position = engine, phase = p.Value.phase });
			}
			else if (p.Key == 0)
			{
				input.mousePosition = engine;
				input.mouseDown = p.Value.phase == TouchPhase.Began;
				input.mouseUp = p.Value.phase == TouchPhase.Ended;
				input.mouseHeld = !input.mouseUp;
			}
		}
		return input;
	}

	/// <summary>Scene, timeScale, what IMGUI drew in the last frame and every object with an enabled renderer.</summary>
	static void Screen()
	{
		Console.WriteLine("scene " + EngineHost.sceneName + " timeScale " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
		foreach (GuiRecord r in EngineHost.gui)
			Console.WriteLine(string.Format("  {0} {1} \"{2}\"{3}", r.kind, r.rect, (r.text ?? string.Empty).Replace("\n", "\\n"),
				r.background == null ? string.Empty : " [" + r.background + "]"));
		Camera camera = Camera.main;
		foreach (GameObject go in EngineHost.sceneObjects)
		{
			Renderer renderer = go.renderer;
			if (renderer == null || !renderer.enabled) continue;
			string point = string.Empty;
			if (camera != null)
			{
				Vector3 s = camera.WorldToScreenPoint(go.transform.position);
				point = string.Format(CultureInfo.InvariantCulture, " gui ({0:F0}, {1:F0})", s.x, UnityEngine.Screen.height - s.y);
			}
			Console.WriteLine("  object " + go.name + " tag " + go.tag + " at " + go.transform.position + point);
		}
	}
}
