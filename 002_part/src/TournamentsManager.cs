using System.Collections.Generic;

/// <summary>
/// The tournaments in the order the menu pages through them; TournamentId is the list index + 1.
/// A fresh list is built on every call, so changes to one list do not show in another.
/// </summary>
public static class TournamentsManager {

	public static List<GLTournament> AvailableTournaments() {
		List<GLTournament> tournaments = new List<GLTournament>();
		tournaments.Add(new GLTournament(1, "Street", "Anything goes", 0, 3, 5));
		tournaments.Add(new GLTournament(2, "Dojo", "No special abilities", 2, 4, 5, GLTournament.TournamentRule.NO_SPECIALS));
		tournaments.Add(new GLTournament(3, "Arena", "No power-ups", 4, 4, 6, GLTournament.TournamentRule.NO_PUWER_UPS));
		tournaments.Add(new GLTournament(4, "Waste Yard", "Beware of the toxic fighter", 6, 5, 6));
		return tournaments;
	}
}
