using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Keeps the player definition, the configuration and the tournament progresses as XML strings in
/// PlayerPrefs. The player definition is loaded once and the same object is handed out from then
/// on. A progress is stored under its tournamentId: 1 to 4 for the tournaments, 0 for all online
/// tournament matches together and -1 for the single-player matches.
/// </summary>
public static class PreferencesManager {

	private static PlayerDefinition playerDefinition;
	private static Conf conf;
	private static GameReport resetReport;

	public static PlayerDefinition PlayerDefinition {
		get {
			if (playerDefinition == null) {
				playerDefinition = Load<PlayerDefinition>("player") ?? new PlayerDefinition();
			}
			return playerDefinition;
		}
	}

	public static Conf Conf {
		get {
			if (conf == null) {
				conf = Load<Conf>("conf") ?? new Conf();
			}
			return conf;
		}
	}

	public static void SavePlayerDefinition() {
		Save("player", PlayerDefinition);
	}

	/// <summary>
	/// Copies the stored values into the cached object, so every holder of it sees them.
	/// </summary>
	public static void ReloadPlayerDefinition() {
		PlayerDefinition stored = Load<PlayerDefinition>("player") ?? new PlayerDefinition();
		foreach (FieldInfo field in typeof(PlayerDefinition).GetFields()) {
			field.SetValue(PlayerDefinition, field.GetValue(stored));
		}
	}

	public static void SaveConfiguration() {
		Save("conf", Conf);
	}

	public static MultiplayerTournamentProgress LoadMultiplayerTournamentProgress(int tournamentId) {
		return Load<MultiplayerTournamentProgress>("progress" + tournamentId) ?? new MultiplayerTournamentProgress(tournamentId);
	}

	public static MultiplayerTournamentProgress LoadMultiplayerOverallTournamentProgress() {
		return LoadMultiplayerTournamentProgress(0);
	}

	public static MultiplayerTournamentProgress LoadSingleplayerOverallProgress() {
		return LoadMultiplayerTournamentProgress(-1);
	}

	public static void SaveMultiplayerTournamentProgress(MultiplayerTournamentProgress progress) {
		Save("progress" + progress.tournamentId, progress);
	}

	/// <summary>
	/// Drops the last report and counts the rest again the way a finished match counts it, so the
	/// wins, losses and streaks are those from before that match. Nothing happens without a report.
	/// The overall progress, reset right after a tournament's, drops that same match, which is not
	/// its own last report when another match was played since.
	/// </summary>
	public static void ResetLastMatch(MultiplayerTournamentProgress progress) {
		int index = progress.gamesReports.Length - 1;
		if (progress.tournamentId == 0) {
			index = System.Array.FindLastIndex(progress.gamesReports, report => resetReport != null && report.tournamentId == resetReport.tournamentId && report.season == resetReport.season && report.date == resetReport.date && report.time == resetReport.time);
		}
		resetReport = index < 0 || progress.tournamentId == 0 ? null : progress.gamesReports[index];
		if (index < 0) {
			return;
		}
		List<GameReport> reports = new List<GameReport>(progress.gamesReports);
		reports.RemoveAt(index);
		progress.gamesReports = reports.ToArray();

		progress.gamesWon = progress.gamesLost = progress.gamesWonInRow = progress.gamesLostInRow = 0;
		progress.gamesPlayed = progress.gamesPlayedFinished = 0;
		progress.lastGameWon = false;
		foreach (GameReport report in progress.gamesReports) {
			progress.CountGame(report.won);
		}
		SaveMultiplayerTournamentProgress(progress);
	}

	private static T Load<T>(string key) where T : class {
		if (!PlayerPrefs.HasKey(key)) {
			return null;
		}
		return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(PlayerPrefs.GetString(key)));
	}

	private static void Save(string key, object value) {
		StringWriter writer = new StringWriter();
		new XmlSerializer(value.GetType()).Serialize(writer, value);
		PlayerPrefs.SetString(key, writer.ToString());
		PlayerPrefs.Save();
	}
}
