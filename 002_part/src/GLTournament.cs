/// <summary>
/// A tournament: a season of Matches matches against Players - 1 opponents, with a medal at
/// WinsToGetMedal wins and the title at WinsToGetTitle wins. TournamentId is also the number of its
/// scene, GamePlayLevel1 for tournament 1.
/// </summary>
public class GLTournament {

	public enum TournamentRule {
		NO_SPECIALS,
		NO_KICKS,
		NO_PUWER_UPS,
		NO_PUWER_UPS_SPECIAL
	}

	public int TournamentId;
	public string Name;
	public string Description;
	public int MinLvl;
	public int Players = 2;
	public int Matches = 7;
	public int WinsToGetMedal;
	public int WinsToGetTitle;
	public TournamentRule[] Rules;
	public bool Unlocked;

	public GLTournament(int tournamentId, string name, string description, int minLvl, int winsToGetMedal, int winsToGetTitle, params TournamentRule[] rules) {
		TournamentId = tournamentId;
		Name = name;
		Description = description;
		MinLvl = minLvl;
		WinsToGetMedal = winsToGetMedal;
		WinsToGetTitle = winsToGetTitle;
		Rules = rules;
	}
}
