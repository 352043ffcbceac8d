// Stand-in for the Unity player, the host's part of Unity and no more: it puts a new object
// carrying MGameSystem into an empty scene, runs frames in real time, and takes the user's input
// as text commands, one a line, from the file named as the first argument or from stdin:
//   wait <seconds>      run frames for that long
//   key <KeyCode>       press a key for one frame
//   click <object path> click that object (its UIButtonMessage sends its message)
//   dump                print the active objects with their label texts and sprite names
//   quit                stop
// Unknown commands and paths are reported, not fatal. The end of the input stops too.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Player
{
	const double FrameTime = 1.0 / 60;

	static readonly Stopwatch clock = Stopwatch.StartNew();
	static double lastFrame;

	public static int Main(string[] args)
	{
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		Run(input, Console.Out);
		return 0;
	}

	// Starts the game and runs the commands; returns when they end or the game quits.
	public static void Run(TextReader input, TextWriter output)
	{
		new GameObject("GameSystem").AddComponent<MGameSystem>();
		Frame();
		string line;
		while (!Engine.QuitRequested && (line = input.ReadLine()) != null) {
			string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) {
				continue;
			}
			string argument = words.Length > 1 ? words[1].Trim() : "";
			switch (words[0]) {
			case "wait":
				float seconds;
				if (!float.TryParse(argument, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds)) {
					output.WriteLine("Player: wait needs seconds: " + argument);
					break;
				}
				double end = clock.Elapsed.TotalSeconds + seconds;
				while (clock.Elapsed.TotalSeconds < end && !Engine.QuitRequested) {
					Frame();
				}
				break;
			case "key":
				KeyCode key;
				if (!Enum.TryParse(argument, out key)) {
					output.WriteLine("Player: unknown key: " + argument);
					break;
				}
				Engine.PressKey(key);
				Frame();
				break;
			case "click":
				GameObject target = Engine.Find(argument);
				if (target == null) {
					output.WriteLine("Player: no active object: " + argument);
					break;
				}
				target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				Frame();
				break;
			case "dump":
				Dump(output);
				break;
			case "quit":
				return;
			default:
				output.WriteLine("Player: unknown command: " + words[0]);
				break;
			}
		}
	}

	// One frame, then a sleep for the rest of its time. Time.deltaTime is the real time since the
	// last frame, as in Unity, and at most a third of a second.
	static void Frame()
	{
		double start = clock.Elapsed.TotalSeconds;
		Engine.Tick((float)Math.Min(start - lastFrame, 1.0 / 3));
		lastFrame = start;
		int rest = (int)((start + FrameTime - clock.Elapsed.TotalSeconds) * 1000);
		if (rest > 0) {
			Thread.Sleep(rest);
		}
	}

	static void Dump(TextWriter output)
	{
		foreach (GameObject g in Engine.ActiveObjects()) {
			List<string> shown = new List<string>();
			foreach (Component c in g.GetComponents<Component>()) {
				string text = c.Describe();
				if (text != null) {
					shown.Add(c.GetType().Name + " \"" + text + "\"");
				}
			}
			output.WriteLine(Engine.PathOf(g) + (shown.Count > 0 ? "  " + string.Join(", ", shown.ToArray()) : ""));
		}
	}
}
