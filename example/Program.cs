// The example host: it does the Unity player's part for the game scripts. It builds the scenes in
// code (Scenes), runs the player loop in frames of 1/60 s on an 800x500 screen, and reads the
// device and physics events from standard input, one a line (see README.md).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host
{
	public const float Step = 1f / 60;
	static string lastScreen = "";

	/// <summary>Runs n frames, loading the scene that a script asked for after its frame.</summary>
	public static void Frames(int n)
	{
		for (int i = 0; i < n && !Engine.QuitRequested; i++)
		{
			Engine.Frame(Step);
			if (Engine.LevelToLoad != null) Scenes.Load(Engine.LevelToLoad);
		}
	}

	public static void Seconds(float s) => Frames((int)Math.Round(s * 60));

	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>One input line: wait, touch, key, mouse, click, contact or place.</summary>
	public static void Run(string line)
	{
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		switch (w[0])
		{
			case "wait":
				// Played in real time, as a device would, so web requests can answer meanwhile.
				for (int i = (int)Math.Round(F(w[1]) * 60); i > 0; i--)
				{
					Frames(1);
					System.Threading.Thread.Sleep(16);
				}
				var screen = string.Join("\n", Engine.Drawn.Select(t => "  [" + t.Replace("\n", " ") + "]"));
				if (screen != lastScreen) Console.WriteLine("screen:\n" + screen);
				lastScreen = screen;
				break;
			case "touch":
				Engine.Touch(int.Parse(w[1]), Enum.Parse<TouchPhase>(w[2], true), new Vector2(F(w[3]), F(w[4])),
					w.Length > 6 ? new Vector2(F(w[5]), F(w[6])) : Vector2.zero);
				break;
			case "key": Engine.KeyUp(w[1]); break;
			case "mouse": Engine.MouseUp(); break;
			case "click": Engine.Click(line.Length > 6 ? line.Substring(6) : ""); break;
			case "contact": Engine.Contact(Engine.Find(w[1]), Engine.Find(w[2])); break;
			case "place": Engine.Find(w[1]).transform.position = new Vector3(F(w[2]), F(w[3]), F(w[4])); break;
			default: Console.WriteLine("unknown input: " + line); break;
		}
	}

	static void Main()
	{
		PlayerPrefs.Open("playerprefs.txt");
		Scenes.Load("Splash");
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) Run(line);
		PlayerPrefs.Save();
	}
}
