using UnityEngine;

/// <summary>
/// Challenges page that Menu.Start opens on return from a challenge match, so the popups for that
/// match are checked here.
/// </summary>
public class ChallengesScreen2 : MenuScreen {

	public ChallengesScreen2()
	{
		CheckPopups();
	}

	protected override void ActionsArea()
	{
		if(GUILayout.Button(i_back, Menu.Instance.greyButtonStyle, GUILayout.Width(57f*ratio), GUILayout.Height(57f*ratio)))
		{
			PreviousScreen();
		}
	}
}
