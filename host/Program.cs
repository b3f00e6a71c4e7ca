// The example host: starts scene Menu, runs frames at a steady pace, reads typed commands and
// prints the text screen whenever it changes.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

public static class Program
{
	const float Step = 1f / 30f;

	public static void Main()
	{
		Scenes.Register();
		Engine.LoadScene("Menu");
		BlockingCollection<string> commands = new BlockingCollection<string>();
		new Thread(() => {
			string line;
			while ((line = Console.ReadLine()) != null) {
				commands.Add(line);
			}
			commands.Add("quit");
		}) { IsBackground = true }.Start();

		string shown = null;
		// The first command waits for the first screen.
		float waiting = 0.2f;
		// Frames are paced against the clock, as Unity's game time follows it: a frame sleeps only what
		// is left of its step, and a late one lets the next run at once.
		Stopwatch clock = Stopwatch.StartNew();
		double next = 0;
		while (true) {
			string command;
			if (waiting <= 0f && commands.TryTake(out command)) {
				Console.WriteLine("> " + command);
				// A few frames pass after each command, so the next one sees the screen it led to.
				waiting = 0.2f;
				if (!Run(command.Trim(), ref waiting)) {
					break;
				}
			}
			Engine.Frame();
			waiting -= Step;
			string screen = Engine.Text + Lives();
			if (screen != shown) {
				shown = screen;
				Console.WriteLine("---- screen ----");
				Console.WriteLine(shown);
				Console.WriteLine("----------------");
			}
			next += Step;
			double ahead = next - clock.Elapsed.TotalSeconds;
			if (ahead > 0) {
				Thread.Sleep(TimeSpan.FromSeconds(ahead));
			}
		}
	}

	// What the fighters' life bars would show.
	static string Lives()
	{
		GameController controller = GameController.Instance;
		if (controller == null || controller.Players == null) {
			return "";
		}
		string lives = "\nlife:";
		foreach (GLPlayer p in controller.Players.Values) {
			lives += " " + p.Name + " " + Mathf.RoundToInt(p.Life) + "/" + Mathf.RoundToInt(p.LifeFull);
		}
		return lives;
	}

	static bool Run(string command, ref float waiting)
	{
		string[] parts = command.Split(' ', 2);
		string arg = parts.Length > 1 ? parts[1] : "";
		switch (parts[0]) {
			case "click": Engine.Click(arg); break;
			case "type": Engine.Type(arg); break;
			case "select": Engine.Select(arg); break;
			case "key":
				if (arg == "escape") {
					Engine.Key(KeyCode.Escape);
				}
				break;
			case "touch":
				string[] xy = arg.Split(' ');
				Engine.Touch(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
				break;
			case "release": Engine.Release(); break;
			case "hit":
				string[] ab = arg.Split(' ');
				if (ab.Length != 2 || !Engine.Hit(ab[0], ab[1])) {
					Console.WriteLine("no such objects: " + arg);
				}
				break;
			case "wait": waiting = float.Parse(arg, CultureInfo.InvariantCulture); break;
			case "pause": Engine.Pause(true); break;
			case "resume": Engine.Pause(false); break;
			case "quit": return false;
			case "": break;
			default: Console.WriteLine("unknown command: " + command); break;
		}
		return true;
	}
}
