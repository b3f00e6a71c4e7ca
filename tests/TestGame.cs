using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does, on a fresh data folder, and plays it through the text screen.
public static class TestGame
{
	public static void Start()
	{
		Engine.DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		// The game's servers: a closed port on this machine unless a test starts the stand-in.
		Environment.SetEnvironmentVariable("GAME_SERVERS", "http://127.0.0.1:9");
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

	// Runs frames, in real time, until the condition holds (an HTTP answer may take a moment).
	public static void Until(Func<bool> condition)
	{
		for (int i = 0; i < 300 && !condition(); i++) {
			Engine.Frame();
			Thread.Sleep(10);
		}
		Assert.True(condition());
	}

	static int serversPort;

	// The stand-in for the game's HTTP servers, in this process, answering the given offer code.
	public static void GameServers(string offerCode)
	{
		if (serversPort == 0) {
			TcpListener probe = new TcpListener(System.Net.IPAddress.Loopback, 0);
			probe.Start();
			serversPort = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Http.Start(serversPort, offerCode);
		}
		Http.OfferCode = offerCode;
		Environment.SetEnvironmentVariable("GAME_SERVERS", "http://127.0.0.1:" + serversPort);
	}

	public static void Click(string text)
	{
		Assert.Contains(text, Engine.Text);
		Engine.Click(text);
		Step();
	}
}
