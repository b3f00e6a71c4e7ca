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
}
