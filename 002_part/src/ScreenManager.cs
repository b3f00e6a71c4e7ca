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

	public static void LoadLevel(string level, params object[] args) {
		Args = args;
		Application.LoadLevel(level);
	}

	/// <summary>
	/// args: difficulty 0..3, tournament. Loads a training match against a computer of
	/// DifficultyLvl difficulty + 1.
	/// </summary>
	public static void LoadLevelWithLoadingScreenSingleplayer(string level, object[] args) {
		int difficulty = (int)args[0];
		GLPlayer player = LocalPlayer();
		int skillLvl = difficulty * 3;
		GLPlayer computer = new GLPlayer(2, skillLvl, skillLvl, skillLvl, skillLvl, new Color(1, 0, 0), new Color(0, 0, 0), -1, 0, 0, 0, 0, "CPU", player.Level, 0, 0, 1f, Color.black);
		computer.DifficultyLvl = difficulty + 1;
		LoadLevel(level, difficulty, player, Players(player, computer), level, args[1]);
	}

	/// <summary>
	/// args: tournament, progress. No Photon server answers yet, so the tournament match is played
	/// offline against a computer with the player's levels.
	/// </summary>
	public static void LoadLevelWithLoadingScreenMultiplayer(string level, object[] args) {
		GLTournament tournament = (GLTournament)args[0];
		GLPlayer player = LocalPlayer();
		GLPlayer computer = new GLPlayer(2, player.HitLvl, player.DefenseLvl, player.SpeedLvl, player.SpecialLvl, new Color(1, 0, 0), new Color(0, 0, 0), -1, 0, 0, 0, 0, "CPU", player.Level, 0, 0, 1f, Color.black);
		computer.DifficultyLvl = tournament.TournamentId;
		LoadLevel(level, tournament.TournamentId, player, Players(player, computer), level, tournament, args[1]);
	}

	/// <summary>
	/// The local fighter as id 1, with the attack and defense boosts folded into its levels.
	/// </summary>
	private static GLPlayer LocalPlayer() {
		PlayerDefinition def = PreferencesManager.PlayerDefinition;
		MultiplayerTournamentProgress overallProgress = PreferencesManager.LoadMultiplayerOverallTournamentProgress();
		return new GLPlayer(1, def.hitLvl + def.boostAttack, def.defenseLvl + def.boostDefense, def.kickLvl, def.specialLvl, def.fillClr, def.outlineClr, def.specialSkillId, def.hatEqupId, def.shortsEqupId, def.glowesEqupId, def.bootsEqupId, def.nick, def.lvl, overallProgress.gamesWon, overallProgress.gamesLost, 1f, def.lightClr);
	}

	/// <summary>
	/// Player 1 goes in first: the controller spawns in this order and computers need player 1's
	/// object.
	/// </summary>
	private static Dictionary<int, GLPlayer> Players(GLPlayer player, GLPlayer computer) {
		Dictionary<int, GLPlayer> players = new Dictionary<int, GLPlayer>();
		players.Add(player.PlayerId, player);
		players.Add(computer.PlayerId, computer);
		return players;
	}
}
