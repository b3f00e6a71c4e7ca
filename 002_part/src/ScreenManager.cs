using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads scenes and hands them their arguments through Args.
/// </summary>
public static class ScreenManager {

	/// <summary>
	/// Codes the menu gets back after an online match (Menu.Start, MenuScreen.CheckPopups).
	/// </summary>
	public enum levelNames {
		MULTIPLAYER_GAME = 4,
		MULTIPLAYER_TOURNAMENT = 5,
		MULTIPLAYER_QUICK_GAME = 6,
		MULTIPLAYER_QUICK_GAME_LOSS = 7
	}

	public static object[] Args { get; set; }

	/// <summary>
	/// Without arguments Args is null, which the menu reads as "show the main menu".
	/// </summary>
	public static void LoadLevel(string level) {
		Args = null;
		Application.LoadLevel(level);
	}

	/// <summary>
	/// The friend loading screen's call (3, arcade, specials, player, opponent, players, level,
	/// tournament, gameVersion, direct) is laid out as the online match reads it, without progress.
	/// </summary>
	public static void LoadLevel(string level, params object[] args) {
		if (args.Length == 10) {
			args = new object[] { args[0], args[7], null, args[3], args[4], args[5], args[6], args[8] };
		}
		Args = args;
		Application.LoadLevel(level);
	}

	/// <summary>
	/// args: difficulty 0..3, tournament. Loads a training match against a computer of
	/// DifficultyLvl difficulty + 1.
	/// </summary>
	public static void LoadLevelWithLoadingScreenSingleplayer(string level, object[] args) {
		int difficulty = (int)args[0];
		GLPlayer player = LocalPlayer(1);
		int skillLvl = difficulty * 3;
		LoadLevel(level, difficulty, player, Players(player, skillLvl, skillLvl, skillLvl, skillLvl, difficulty + 1), level, args[1]);
	}

	/// <summary>
	/// args: tournament, progress. The loading screen looks for an opponent online.
	/// </summary>
	public static void LoadLevelWithLoadingScreenMultiplayer(string level, object[] args) {
		LoadLevel("LoadingScreenMultiplayer", level, args[0], args[1]);
	}

	/// <summary>
	/// args: tournament, progress. With no server or no opponent, the tournament match is played
	/// offline against a computer with the player's levels. Like an online match or RandomMatch, it
	/// spends one of the day's matches; the controller saves it with the result.
	/// </summary>
	public static void LoadLevelOffline(string level, object[] args) {
		GLTournament tournament = (GLTournament)args[0];
		PlayerDefinition def = PreferencesManager.PlayerDefinition;
		def.remainingMatches--;
		def.remainingMatchesOld = def.remainingMatches;
		def.dateOld = System.DateTime.Today.Date.ToShortDateString();
		GLPlayer player = LocalPlayer(1);
		LoadLevel(level, tournament.TournamentId, player, Players(player, def.hitLvl, def.defenseLvl, player.SpeedLvl, player.SpecialLvl, tournament.TournamentId), level, tournament, args[1]);
	}

	/// <summary>
	/// The local fighter with the attack and defense boosts folded into its levels.
	/// </summary>
	public static GLPlayer LocalPlayer(int playerId) {
		PlayerDefinition def = PreferencesManager.PlayerDefinition;
		MultiplayerTournamentProgress overallProgress = PreferencesManager.LoadMultiplayerOverallTournamentProgress();
		return new GLPlayer(playerId, def.hitLvl + def.boostAttack, def.defenseLvl + def.boostDefense, def.kickLvl, def.specialLvl, def.fillClr, def.outlineClr, def.specialSkillId, def.hatEqupId, def.shortsEqupId, def.glowesEqupId, def.bootsEqupId, def.nick, def.lvl, overallProgress.gamesWon, overallProgress.gamesLost, 1f, def.lightClr);
	}

	/// <summary>
	/// The player and a computer, player 2, with these levels. Player 1 goes in first: the
	/// controller spawns in this order and computers need player 1's object.
	/// </summary>
	private static Dictionary<int, GLPlayer> Players(GLPlayer player, int hitLvl, int defenseLvl, int speedLvl, int specialLvl, int difficultyLvl) {
		GLPlayer computer = new GLPlayer(2, hitLvl, defenseLvl, speedLvl, specialLvl, new Color(1, 0, 0), new Color(0, 0, 0), -1, 0, 0, 0, 0, "CPU", player.Level, 0, 0, 1f, Color.black);
		computer.DifficultyLvl = difficultyLvl;
		Dictionary<int, GLPlayer> players = new Dictionary<int, GLPlayer>();
		players.Add(player.PlayerId, player);
		players.Add(computer.PlayerId, computer);
		return players;
	}
}
