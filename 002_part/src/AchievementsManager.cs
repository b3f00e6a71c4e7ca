using UnityEngine;

/// <summary>
/// Awards a tournament's season results and the player's levels, and reports scores and
/// achievements to the games service.
/// </summary>
public static class AchievementsManager {

	/// <summary>
	/// Once per season each: completed when every match is played, the medal at WinsToGetMedal
	/// wins and the title at WinsToGetTitle wins, which pays the "reward_for_won" coins,
	/// 5 + 5 * TournamentId. Each counts in the tournament's totals and in the overall ones. The
	/// window shows the highest one awarded by this call.
	/// </summary>
	public static void CheckAccomplishement(MultiplayerTournamentProgress overallProgress, MultiplayerTournamentProgress progress, AccomplishmentWindow window) {
		GLTournament tournament = TournamentsManager.AvailableTournaments()[progress.tournamentId - 1];
		int accomplishment = -1;
		float coins = 0;

		if (!progress.completed && progress.gamesPlayed >= tournament.Matches) {
			progress.completed = true;
			progress.tournamentCompletedTimes++;
			overallProgress.tournamentCompletedTimes++;
			InfinarioController.Instance.ReportCompletedTournament(progress.tournamentId, progress.tournamentPlayedTimes);
			accomplishment = AccomplishmentWindow.COMPLETED;
		}
		if (!progress.medal && progress.gamesWon >= tournament.WinsToGetMedal) {
			progress.medal = true;
			progress.tournamentMedalTimes++;
			overallProgress.tournamentMedalTimes++;
			InfinarioController.Instance.ReportMedalTournament(progress.tournamentId, progress.tournamentPlayedTimes);
			accomplishment = AccomplishmentWindow.MEDAL;
		}
		if (!progress.belt && progress.gamesWon >= tournament.WinsToGetTitle) {
			progress.belt = true;
			progress.tournamentWonTimes++;
			overallProgress.tournamentWonTimes++;
			coins = 5 + 5 * tournament.TournamentId;
			PreferencesManager.PlayerDefinition.money += coins;
			PreferencesManager.PlayerDefinition.moneyTotal += coins;
			PreferencesManager.SavePlayerDefinition();
			InfinarioController.Instance.ReportBeltTournament(progress.tournamentId, progress.tournamentPlayedTimes);
			accomplishment = AccomplishmentWindow.TITLE;
		}

		if (accomplishment >= 0) {
			PreferencesManager.SaveMultiplayerTournamentProgress(progress);
			PreferencesManager.SaveMultiplayerTournamentProgress(overallProgress);
			window.SetAccomplishment(accomplishment, coins);
			window.Showing = true;
		}
	}

	/// <summary>
	/// Raises the level while the experience points reach the next level's mark, then shows the
	/// level-up window, and the unlocked-tournament window when the new level opens a tournament.
	/// </summary>
	public static void CheckLevelUp(LevelUpWindow levelUpWindow, UnlockedTournamentWindow unlockedTournamentWindow) {
		PlayerDefinition playerDef = PreferencesManager.PlayerDefinition;
		int oldLvl = playerDef.lvl;
		while (playerDef.ptsXP >= GLCostCalculator.calculateNextLevelXp(playerDef.lvl)) {
			playerDef.lvl++;
		}
		if (playerDef.lvl == oldLvl) {
			return;
		}
		PreferencesManager.SavePlayerDefinition();
		levelUpWindow.level = playerDef.lvl;
		levelUpWindow.Showing = true;

		foreach (GLTournament tournament in TournamentsManager.AvailableTournaments()) {
			if (tournament.MinLvl > oldLvl && tournament.MinLvl <= playerDef.lvl) {
				unlockedTournamentWindow.SetTournament(tournament);
				unlockedTournamentWindow.Showing = true;
			}
		}
	}

	public static void SubmitLeaderboardProgress(MultiplayerTournamentProgress overallProgress, MultiplayerTournamentProgress progress, PlayerDefinition playerDef) {
		Social.ReportScore(overallProgress.gamesWon, "leaderboard_wins", Reported);
		Social.ReportScore(Mathf.RoundToInt(playerDef.ptsXP), "leaderboard_xp", Reported);
		Social.ReportScore(progress.tournamentWonTimes, "leaderboard_titles_" + progress.tournamentId, Reported);
	}

	public static void SubmitAchievementsProgress(MultiplayerTournamentProgress overallProgress, PlayerDefinition playerDef) {
		ReportProgress("achievement_first_win", overallProgress.gamesWon, 1);
		ReportProgress("achievement_100_wins", overallProgress.gamesWon, 100);
		ReportProgress("achievement_first_medal", overallProgress.tournamentMedalTimes, 1);
		ReportProgress("achievement_first_title", overallProgress.tournamentWonTimes, 1);
		ReportProgress("achievement_level_10", playerDef.lvl, 10);
	}

	private static void ReportProgress(string achievementId, float value, float goal) {
		Social.ReportProgress(achievementId, Mathf.Min(value / goal, 1) * 100.0, Reported);
	}

	private static void Reported(bool success) {
	}
}
