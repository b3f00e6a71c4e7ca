/// <summary>
/// Todos los datos referentes al reporte de la aventura, pvp o pvp multiplayer
/// Contiene la informacion requerida para mostrar en la pantalla de reporte y 
/// para guardar el record correspondiente
/// </summary>
public class GameReport {
	/// <summary>
	/// Hits are counted both ways, so a report can be read from this player's side against the
	/// opponent's.
	/// </summary>
	public int outgoingHits;
	public int incommingHits;
	public float duration;
	public bool won;
	public int 	points;
	public int 	reward;
	public int combos;
	public int maxCombo;
	public int defenseHits;
	/// <summary>
	/// Health left is a float for both fighters, unlike the integer counters.
	/// </summary>
	public float healthRemaining;
	public float opponentsHealthRemaining;
	public int obstaclesHit;
	public string opponentsName;
	public int	tournamentId;
	public int season;

	/// <summary>
	/// Date and time are kept as separate strings, in whatever format the code filling the report
	/// uses.
	/// </summary>
	public string date;
	public string	time;

	public GameReport () {
	}
}
