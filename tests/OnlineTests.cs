using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// Online and friend matches: this test is one player (Ann), the host in its own process the other
// (Bob), both on the servers' stand-in started here.
public class OnlineTests
{
	static int photonPort;

	// The Photon and invitations stand-in, in this process; the game connects to it from now on.
	static void PhotonServer()
	{
		if (photonPort == 0) {
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			photonPort = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			typeof(Http).Assembly.GetType("Photon").GetMethod("Start").Invoke(null, new object[] { photonPort });
		}
		Environment.SetEnvironmentVariable("PHOTON_SERVER", "127.0.0.1:" + photonPort);
	}

	// Runs this player's frames, about three times faster than real time (the other player's alive
	// messages come in real time), until the condition holds.
	static void Until(Func<bool> condition, float seconds = 10)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!condition() && watch.Elapsed.TotalSeconds < seconds) {
			Engine.Frame();
			Thread.Sleep(10);
		}
		Assert.True(condition());
	}

	static void Play(float seconds)
	{
		float end = Time.time + seconds;
		Until(() => Time.time >= end);
	}

	// Ann on the tournament page, then in her own room waiting; Bob, after the given commands, joins
	// it, so Ann is player 1.
	static Other AnnWaitsThenBobJoins(params string[] bobFirst)
	{
		TestGame.StartPlayer("Ann");
		Other bob = new Other("Bob");
		bob.Say(bobFirst);
		bob.Say("click Tournament", "click Enter tournament");
		TestGame.Click("Tournament");
		TestGame.Click("Enter tournament");
		TestGame.Click("Play next match");
		Until(() => Engine.Text.Contains("Waiting for the opponent..."));
		bob.Say("click Play next match");
		Until(() => Engine.Text.Contains("== Get ready ==") && bob.Screen.Contains("== Get ready =="));
		Assert.Contains("Ann", bob.Screen);
		Assert.Contains("Bob", Engine.Text);
		return bob;
	}

	// Bob presses Ready in its last ten seconds, Ann is readied when her fifteen are over.
	static void BothReady(Other bob)
	{
		Until(() => bob.Screen.Contains("[Ready ("));
		bob.Say("click " + bob.Screen.Split('\n').First(l => l.StartsWith("[Ready (")).Trim('[', ']'));
		Until(() => Engine.Text.Contains("[Kick >>]") && bob.Screen.Contains("[Kick >>]"), 20);
	}

	[Fact]
	public void TournamentMatchIsPlayedOnTheHostAndBothSidesSaveItsResult()
	{
		using (Other bob = AnnWaitsThenBobJoins()) {
			Assert.IsType<GameControllerMultiplayer>(GameController.Instance);
			Assert.Equal(1, GameController.Instance.Player.PlayerId);
			BothReady(bob);

			// Bob's touch goes to the host, which pulls his fighter towards it.
			float x = GameController.Instance.Players[2].Position.x;
			bob.Say("touch 600 100");
			Until(() => GameController.Instance.Players[2].Position.x > x + 1);
			bob.Say("release");

			Engine.Hit("1/Body", "2/Head");
			Until(() => bob.Screen.Contains("life: Bob 95/100 Ann 95/100"));
			while (GameController.Instance.Player.Life > 0) {
				Play(0.6f);
				Engine.Hit("1/Body", "2/Head");
			}
			Until(() => Engine.Text.Contains("== Lost ==") && bob.Screen.Contains("== Won =="));
			// The match's length stays on the window once the connection is closed.
			string duration = Engine.Text.Split("Duration\n")[1].Split('\n')[0];
			Play(2);
			Assert.Contains("Duration\n" + duration + "\n", Engine.Text);
			TestGame.Click("Menu");
			bob.Say("click Menu");
			Until(() => bob.Screen.Contains("[Play next match]"));
			Assert.Contains("[Play next match]", Engine.Text);
			Assert.Contains("i_looses_color 1", Engine.Text);
			Assert.Contains("i_xp 15/50", Engine.Text);
			Assert.Equal(1, PreferencesManager.LoadMultiplayerTournamentProgress(1).gamesLost);
			Assert.Contains("i_wins_color 1", bob.Screen);
			Assert.Contains("i_xp 15/50", bob.Screen);
			Assert.Contains("i_coins 22", bob.Screen);
		}
	}

	// The game server quits; Bob hears nothing for seven seconds and wins.
	[Fact]
	public void APlayerWhoLeavesTheMatchLosesAndTheOtherWinsAfterTheAliveTimeout()
	{
		using (Other bob = AnnWaitsThenBobJoins()) {
			BothReady(bob);
			Engine.Pause(true);
			Engine.Pause(false);
			Until(() => Engine.Text.Contains("== Disconnected =="));
			Assert.Equal(1, PreferencesManager.LoadMultiplayerTournamentProgress(1).gamesLost);
			Until(() => bob.Screen.Contains("== Won =="), 12);
			bob.Say("click Menu");
			Until(() => bob.Screen.Contains("i_wins_color 1"));
		}
	}

	// Ann invites from the main menu after signing in; Bob declines, then accepts a second invitation.
	[Fact]
	public void FriendMatchByInvitationDeclinedThenAccepted()
	{
		TestGame.StartPlayer("Ann");
		using (Other bob = new Other("Bob")) {
			Until(() => bob.Screen.Contains("[i_friend]"));
			TestGame.Click("i_friend");
			TestGame.Click("Log in");
			TestGame.Click("i_friend");
			Assert.Contains("Loading...", Engine.Text);
			Until(() => bob.Screen.Contains("[Decline]"));
			bob.Say("click Decline");
			Until(() => Engine.Text.Contains("Connection failed"));
			TestGame.Click("Back to menu");

			TestGame.Click("i_friend");
			Until(() => bob.Screen.Contains("[Accept]"));
			bob.Say("click Accept");
			Until(() => Engine.Text.Contains("== Get ready ==") && bob.Screen.Contains("== Get ready =="));
			Assert.IsType<GameControllerMultiplayer>(GameController.Instance);
			Assert.Equal(1, GameController.Instance.Player.PlayerId);
			Assert.Contains("Ann", bob.Screen);

			// A quick game: leaving it counts as lost and the menu opens on training.
			Engine.Pause(true);
			Engine.Pause(false);
			Until(() => Engine.Text.Contains("[Menu]"));
			TestGame.Click("Menu");
			Assert.Contains("[ Street]", Engine.Text);
		}
	}

	[Fact]
	public void TheJoystickPowerUpsAndSpecialsReachBothSidesAndThePingShowsOverTheLimit()
	{
		PreferencesManager.Conf.RoomCreateLimit = -1;
		try {
			using (Other bob = AnnWaitsThenBobJoins("click i_settings", "select Joystick", "click i_back")) {
				Assert.Contains("Ping: ", Engine.Text);
				BothReady(bob);

				// Bob's joystick pushed straight up moves his fighter up from where it stands.
				Vector2 start = GameController.Instance.Players[2].Position;
				bob.Say("touch 400 240", "touch 400 400");
				Until(() => GameController.Instance.Players[2].Position.y > start.y + 1);
				bob.Say("release");
				Assert.Equal(start.x, GameController.Instance.Players[2].Position.x, 1);

				PhotonNetwork.Instantiate("PowerUps/PowerUpAttack", Vector3.zero, Quaternion.identity, 0);
				Until(() => GameObject.Find("PowerUpAttack(Clone)") != null);
				Engine.Hit("PowerUpAttack(Clone)", "2/Body");
				Until(() => bob.Screen.Contains("+ 1 Strength"));
				Until(() => GameController.Instance.Players[2].HitLvlPowerUp == 1);

				TestGame.Click("Energy ball");
				Engine.Hit("PowerBall(Clone)", "2/Body");
				Until(() => bob.Screen.Contains("life: Bob 90/100 Ann 100/100"));

				bob.Say("click Energy ball");
				Until(() => GameObject.Find("PowerBall(Clone)") != null);
				Engine.Hit("PowerBall(Clone)", "1/Body");
				Until(() => bob.Screen.Contains("life: Bob 90/100 Ann 90/100"));
				Assert.Equal(90, GameController.Instance.Player.Life);

				// The special power-up, touched on the host, recharges the other player's special there.
				Until(() => bob.Screen.Contains("[Energy ball] (disabled)"));
				PhotonNetwork.Instantiate("PowerUps/PowerUpSpecial", Vector3.zero, Quaternion.identity, 0);
				Until(() => GameObject.Find("PowerUpSpecial(Clone)") != null);
				Engine.Hit("PowerUpSpecial(Clone)", "2/Body");
				Until(() => bob.Screen.Contains("[Energy ball]\n"));
			}
		} finally {
			PreferencesManager.Conf.RoomCreateLimit = 300;
		}
	}

	// Bob waits in the first tournament's room; Ann, in the second, is not joined to it, and alone
	// in her room she plays offline after the wait.
	[Fact]
	public void APlayerOfAnotherTournamentIsNotJoinedAndAloneTheMatchIsPlayedOffline()
	{
		TestGame.StartPlayer("Ann");
		PreferencesManager.PlayerDefinition.lvl = 2;
		using (Other bob = new Other("Bob")) {
			bob.Say("click Tournament", "click Enter tournament", "click Play next match");
			Until(() => bob.Screen.Contains("Waiting for the opponent..."));
			TestGame.Click("Tournament");
			TestGame.Click("i_right");
			TestGame.Click("Enter tournament");
			TestGame.Click("Play next match");
			Until(() => Engine.Text.Contains("Waiting for the opponent..."));
			Engine.Wait(10);
			TestGame.Step();
			Assert.IsType<GameControllerSingleplayer>(GameController.Instance);
			Assert.Contains("CPU", Engine.Text);
		}
	}

	// The other player: the host in its own process, fed commands, its screens read back.
	class Other : IDisposable
	{
		readonly Process process;
		readonly StringBuilder output = new StringBuilder();

		public Other(string nick)
		{
			PhotonServer();
			ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll")) { RedirectStandardInput = true, RedirectStandardOutput = true };
			info.Environment["GAME_DATA"] = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
			info.Environment["GAME_SERVERS"] = "http://127.0.0.1:9";
			info.Environment["PHOTON_SERVER"] = Environment.GetEnvironmentVariable("PHOTON_SERVER");
			info.Environment["GPG_PLAYER"] = nick;
			process = Process.Start(info);
			process.OutputDataReceived += (sender, line) => { lock (output) { output.AppendLine(line.Data); } };
			process.BeginOutputReadLine();
			Say("type " + nick, "click Continue", "key escape");
		}

		public void Say(params string[] commands)
		{
			foreach (string command in commands) {
				process.StandardInput.WriteLine(command);
			}
		}

		// The last screen it printed.
		public string Screen {
			get {
				lock (output) {
					string text = output.ToString();
					int start = text.LastIndexOf("---- screen ----\n");
					return start < 0 ? "" : text.Substring(start);
				}
			}
		}

		// Its process ends, and this player leaves the room.
		public void Dispose()
		{
			process.Kill();
			process.WaitForExit();
			PhotonNetwork.Disconnect();
		}
	}
}
