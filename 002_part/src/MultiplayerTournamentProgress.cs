/// <summary>
/// One tournament's seasons, or with tournamentId 0 every tournament match together. The flags
/// completed, medal and belt hold for the current season; the *Times totals last across seasons.
/// </summary>
public class MultiplayerTournamentProgress {

	public int tournamentId;
	public bool entered;
	public int tournamentPlayedTimes;
	public int tournamentCompletedTimes;
	public int tournamentMedalTimes;
	public int tournamentWonTimes;

	public int gamesWon;
	public int gamesLost;
	public int gamesPlayed;
	public int gamesPlayedFinished;
	public int gamesWonInRow;
	public int gamesLostInRow;
	public bool lastGameWon;

	public bool completed;
	public bool medal;
	public bool belt;

	public GameReport[] gamesReports = new GameReport[0];

	public MultiplayerTournamentProgress(int tournamentId) {
		this.tournamentId = tournamentId;
	}

	// Used by XmlSerializer when loading.
	private MultiplayerTournamentProgress() {
	}

	/// <summary>
	/// Counts one more finished match in the totals and the streaks.
	/// </summary>
	public void CountGame(bool won) {
		if (won) {
			gamesWon++;
			gamesWonInRow = lastGameWon ? gamesWonInRow + 1 : 1;
		} else {
			gamesLost++;
			gamesLostInRow = lastGameWon ? 1 : gamesLostInRow + 1;
		}
		lastGameWon = won;
		gamesPlayed++;
		gamesPlayedFinished++;
	}
}
