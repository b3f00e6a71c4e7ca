using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does, on a fresh data folder, and plays it through the text screen.
public static class TestGame
{
	public static void Start()
	{
		Engine.DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Engine.Reset();
		PreferencesManager.ReloadPlayerDefinition();
		ScreenManager.Args = null;
		Scenes.Register();
		Engine.LoadScene("Menu");
		Engine.Frame();
	}

	// The first run: the profile is saved, and back leads from the fighter screen to the main menu.
	public static void StartPlayer(string nick = "Bob")
	{
		Start();
		Engine.Type(nick);
		Step();
		Engine.Click("Continue");
		Step();
		Engine.Key(KeyCode.Escape);
		Step();
	}

	// Lets the input be taken and the screen it led to be drawn.
	public static void Step()
	{
		Engine.Wait(0.2f);
	}

	public static void Click(string text)
	{
		Assert.Contains(text, Engine.Text);
		Engine.Click(text);
		Step();
	}
}
