using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
		Environment.SetEnvironmentVariable("PHOTON_SERVER", "127.0.0.1:9");
		Restart();
	}

	// Starts the game again on the data saved so far, as a new run of the app.
	public static void Restart()
	{
		Log.Clear();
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

	public static void Select(string text)
	{
		Engine.Select(text);
		Step();
	}

	// Every line the game printed since the last start.
	public static readonly List<string> Log = new List<string>();

	static TestGame()
	{
		Engine.Log += Log.Add;
	}

	// Loads the menu as a finished match does, with its reason (e.g. 4: tournament match won).
	public static void ReturnFromMatch(int reason)
	{
		ScreenManager.Args = new object[] { reason };
		Engine.LoadScene("Menu");
		Step();
	}

	// What is stored now, read back into the player definition.
	public static PlayerDefinition Saved()
	{
		PreferencesManager.ReloadPlayerDefinition();
		return PreferencesManager.PlayerDefinition;
	}

	// The clock that HealthRecoverer and the matches keep lastHealthRecovered in.
	public static long HealthClock()
	{
		return (long)(DateTime.UtcNow - new DateTime(2016, 1, 1)).TotalSeconds;
	}

	// Saves tournament matches with these results ('W' won, 'L' lost) into the tournament's and the
	// overall progress, counted as a finished match counts them; returns the tournament's.
	public static MultiplayerTournamentProgress Played(int tournamentId, string results)
	{
		MultiplayerTournamentProgress progress = PreferencesManager.LoadMultiplayerTournamentProgress(tournamentId);
		MultiplayerTournamentProgress overall = PreferencesManager.LoadMultiplayerOverallTournamentProgress();
		progress.entered = true;
		progress.tournamentPlayedTimes = Math.Max(1, progress.tournamentPlayedTimes);
		foreach (char result in results) {
			GameReport report = new GameReport { won = result == 'W', tournamentId = tournamentId, season = progress.tournamentPlayedTimes };
			foreach (MultiplayerTournamentProgress p in new[] { progress, overall }) {
				p.gamesReports = p.gamesReports.Append(report).ToArray();
				p.CountGame(report.won);
			}
		}
		PreferencesManager.SaveMultiplayerTournamentProgress(progress);
		PreferencesManager.SaveMultiplayerTournamentProgress(overall);
		return progress;
	}
}
