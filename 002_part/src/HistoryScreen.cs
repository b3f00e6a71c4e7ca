/*
 * Loads the chosen tournament's saved progress once, when the screen is built, and draws one row
 * per season match on each GUI pass.
 */
using UnityEngine;

/// <summary>
/// The matches of one tournament's current season, one row each: result, date and time, opponent
/// and health left. Matches not yet played show their number with the unknown icon.
/// </summary>
public class HistoryScreen : MenuScreen {

	GLTournament tournament;
	MultiplayerTournamentProgress progress;

	public HistoryScreen(GLTournament tournament)
	{
		this.tournament = tournament;
		// Loaded only here, so a match saved while this screen exists shows only when the screen
		// is built again.
		progress = PreferencesManager.LoadMultiplayerTournamentProgress(tournament.TournamentId);
	}

	protected override void DoDrawGUI()
	{
		GUILayout.BeginArea(new Rect(Screen.width/2-270f*ratio, Screen.height/2-196*ratio, 540f*ratio, 335*ratio));

		GUILayout.Label(tournament.Name+" - "+Menu.Instance.Lang.GetString("season")+" "+progress.tournamentPlayedTimes, Styles.Instance.frameBigStyle, GUILayout.Width(540f*ratio), GUILayout.Height(57f*ratio));
		GUILayout.Space(10f*ratio);

		// Rows follow tournament.Matches: with 7 matches and 3 reports, rows 1–3 show results and
		// rows 4–7 their number; reports past the seventh are not drawn.
		for(int i=0;i<tournament.Matches;i++)
		{
			GUILayout.BeginHorizontal();
			if(i<progress.gamesReports.Length)
			{
				GameReport r = progress.gamesReports[i];
				GUILayout.Label(new GUIContent(" "+Menu.Instance.Lang.GetString(r.won ? "won" : "lost"), r.won ? i_match_won : i_match_lost), GUILayout.Width(100f*ratio), GUILayout.Height(32f*ratio));
				GUILayout.Label(r.date+" "+r.time, GUILayout.Width(180f*ratio), GUILayout.Height(32f*ratio));
				GUILayout.Label(r.opponentsName, GUILayout.Width(160f*ratio), GUILayout.Height(32f*ratio));
				// Health is rounded to a whole percent: 63.6 shows as 64%.
				GUILayout.Label(new GUIContent(" "+Mathf.RoundToInt(r.healthRemaining)+"%", Images.Instance.i_health), GUILayout.Width(80f*ratio), GUILayout.Height(32f*ratio));
			}
			else
			{
				GUILayout.Label(new GUIContent(" "+(i+1), i_match_unknown), GUILayout.Width(100f*ratio), GUILayout.Height(32f*ratio));
			}
			GUILayout.EndHorizontal();
		}

		GUILayout.EndArea();

		// Called after this screen's own area is closed, so the base draws after it.
		base.DoDrawGUI();
	}

	protected override void ActionsArea()
	{
		if(GUILayout.Button(i_back, Menu.Instance.greyButtonStyle, GUILayout.Width(57f*ratio), GUILayout.Height(57f*ratio)))
		{
			PreviousScreen();
		}
	}
}
