/*
 * Shows the unlocked tournament's thumbnail, name and description under a translated caption, with
 * an OK button. SetTournament picks the icon by TournamentId, which starts at 1, so tournament 3
 * loads Icons/i_level3, the same icon TrainingScreen2 shows for index 2.
 */
using UnityEngine;

/// <summary>
/// Names the tournament that a level-up opened; the caller calls SetTournament before showing it.
/// </summary>
public class UnlockedTournamentWindow : BaseWindow{

	private GLTournament tournament;
	private Texture2D levelThumbnail;

	public UnlockedTournamentWindow(Rect rect, MenuScreen menuScreen)
		: base(rect)
	{
	}

	public override void drawContent(int windowID)
	{
		caption = Menu.Instance.Lang.GetString ("tournament_unlocked");
		GUILayout.Space (20*ratio);
		GUILayout.Label (levelThumbnail, iconStyle, GUILayout.Width (260*ratio), GUILayout.Height (124*ratio));
		GUILayout.Space (10*ratio);
		GUILayout.Label (tournament.Name, labelStyle, GUILayout.Width (260*ratio), GUILayout.Height (57*ratio));
		GUILayout.Label (tournament.Description, labelStyle, GUILayout.Width (260*ratio), GUILayout.Height (57*ratio));
		GUILayout.Space (10*ratio);
		OkButton ();
	}

	public void SetTournament(GLTournament tournament)
	{
		this.tournament = tournament;
		levelThumbnail = (Texture2D)Resources.Load("Icons/i_level" + tournament.TournamentId, typeof(Texture2D));
	}
}
