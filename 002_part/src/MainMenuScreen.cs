using UnityEngine;

/// <summary>
/// The root screen: tournaments, training, the fighter and the settings. A player with no saved
/// nick is sent to ProfileScreen first.
/// </summary>
public class MainMenuScreen : MenuScreen {

	BaseWindow loginWindow;

	public MainMenuScreen()
	{
		loginWindow = new LoginWindow(new Rect(Screen.width/2-140*ratio,Screen.height/2-172*ratio, 280*ratio, 345*ratio));

		// For these arrival reasons Menu.Start chains another screen after this one, and that
		// screen handles the popups; CheckPopups clears Args, so it runs here only otherwise.
		if(ScreenManager.Args==null || System.Array.IndexOf(new int[]{2,3,4,5,6,7,10,11}, (int)ScreenManager.Args[0])<0)
			CheckPopups();

		if(playerDef.nick==null)
			NextScreen(new ProfileScreen(), this);
	}

	protected override void LeftColumn()
	{
		GUILayout.Space(30f*ratio);
		if(GUILayout.Button(new GUIContent(" "+Menu.Instance.Lang.GetString("tournament"), i_tournament), Menu.Instance.tournamentButtonStyle, GUILayout.Width(260f*ratio), GUILayout.Height(295f*ratio)))
		{
			NextScreen(new TournamentSelectionScreen(), this);
		}
	}

	protected override void RightColumn()
	{
		GUILayout.Space(30f*ratio);
		if(GUILayout.Button(new GUIContent(" "+Menu.Instance.Lang.GetString("training"), i_level), Menu.Instance.trainingButtonStyle, GUILayout.Width(260f*ratio), GUILayout.Height(142f*ratio)))
		{
			NextScreen(new TrainingScreen2(), this);
		}
		GUILayout.Space(10f*ratio);
		if(GUILayout.Button(new GUIContent(" "+Menu.Instance.Lang.GetString("fighter"), i_fighter), Menu.Instance.friendButtonStyle, GUILayout.Width(260f*ratio), GUILayout.Height(143f*ratio)))
		{
			NextScreen(new FighterScreen(), this);
		}
	}

	protected override void DoDrawGUI()
	{
		base.DoDrawGUI();
		if(loginWindow.Showing) loginWindow.drawOnGUI();
	}

	protected override void ActionsArea()
	{
		// A friend match in the last selected tournament's level; the games service asks for a
		// sign-in first.
		if(GUILayout.Button(i_fighter, Menu.Instance.greyButtonStyle, GUILayout.Width(57f*ratio), GUILayout.Height(57f*ratio)))
		{
			if(playerDef.signedInGPS)
				FriendConnectionManager.Instance.InviteFriend("GamePlayLevel"+(playerDef.lastSelectedTournament+1));
			else
				loginWindow.Showing=true;
		}
		GUILayout.Space(10f*ratio);
		if(GUILayout.Button(i_settings, Menu.Instance.greyButtonStyle, GUILayout.Width(57f*ratio), GUILayout.Height(57f*ratio)))
		{
			NextScreen(new SettingsScreen(), this);
		}
	}

	// The root has no previous screen, so Escape does nothing here.
	protected override void Back()
	{
	}
}
