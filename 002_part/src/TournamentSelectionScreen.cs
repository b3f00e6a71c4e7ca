/*
 * Lets the player step through the first AVAILABLE_LEVELS tournaments with left and right arrows.
 * For each one it shows the thumbnail, name, description, lock state, medal and belt counts and
 * coin reward, and it opens TournamentProgressScreen for the chosen tournament. Tournaments and
 * progress come from Menu.Instance as parallel lists indexed by the selection. Each arrow click
 * stores the selection in playerDef.lastSelectedTournament and saves it, and
 * TournamentProgressScreen uses that saved index to pick its tournament.
 */
using UnityEngine;
using System.Collections;

public class TournamentSelectionScreen : MenuScreen {

	GLTournament tournament ;
	MultiplayerTournamentProgress progress;
	MultiplayerTournamentProgress overallProgress;
	System.Collections.Generic.List<GLTournament> tournaments= new System.Collections.Generic.List<GLTournament>();
	System.Collections.ArrayList progresses = new System.Collections.ArrayList();

	/// <summary>
	/// Index into both tournaments and progresses, kept at most AVAILABLE_LEVELS-1 by the
	/// constructor and the arrows.
	/// </summary>
	int selectedTournament ;

	/// <summary>
	/// Caps the browsable tournaments; with 4, indexes 0 to 3 are reachable, so both lists need at
	/// least that many entries.
	/// </summary>
	public static int AVAILABLE_LEVELS=4;


	GUIStyle emptyStyle = new GUIStyle();

	//--------------------------------------
	//tutorial9
	BaseWindow tutorial9Window ;
	//--------------------------------------
	Texture2D levelThumbnail;


	/// <summary>
	/// Callers can pass false to skip CheckPopups; OnScreenChanged runs either way.
	/// </summary>
	public TournamentSelectionScreen(bool checkPopups=true)
	{
		overallProgress=Menu.Instance.OverallProgress;
		tournaments=TournamentsManager.AvailableTournaments();
		progresses=Menu.Instance.Progresses;

		selectedTournament=0;
		selectedTournament = playerDef.lastSelectedTournament;
		// A saved index above the cap is lowered, e.g. saved 6 with 4 levels becomes 3.
		selectedTournament=Mathf.Min(selectedTournament,AVAILABLE_LEVELS-1);

		tutorial9Window=new MenuTutorialWindow(tutorialRect, Menu.Instance.Lang.GetString("menu_tutorial10"), Menu.Instance.Lang.GetString("menu_tutorial10_msg"));
		if(playerDef.menuTutorialStage==9)
			tutorial9Window.Showing=true;

		// Icons are numbered from 1, so index 0 loads Icons/i_level1.
		levelThumbnail=(Texture2D)Resources.Load("Icons/i_level" + (selectedTournament+1), typeof(Texture2D));

		OnScreenChanged();
		
		if(checkPopups)
			CheckPopups();
	}
	
	protected override void DoDrawGUI()
	{
		// The base screen and the tutorial window are drawn first, so the selection area's
		// controls draw over them.
		base.DoDrawGUI();
		if(tutorial9Window.Showing) tutorial9Window.drawOnGUI();
		
		GUILayout.BeginArea(new Rect(Screen.width/2-270f*ratio, Screen.height/2-(196)*ratio, 540f*ratio, 412*ratio));
		
		GLTournament t = tournaments[selectedTournament];
		MultiplayerTournamentProgress pr =(MultiplayerTournamentProgress) progresses[selectedTournament];
		
		GUILayout.Space(32f*ratio);
		
		GUILayout.BeginHorizontal();
		
		GUILayout.Space(0*ratio);
		// The left arrow is disabled at index 0; the Max clamp below also keeps the index from
		// going under 0.
		if(selectedTournament==0)
			GUI.enabled = false;
		
		if(GUILayout.Button(i_left,GUILayout.Width(80f*ratio), GUILayout.Height(80f*ratio)))
		{
			selectedTournament--;
			selectedTournament=Mathf.Max(0,selectedTournament);
			
			levelThumbnail=(Texture2D)Resources.Load("Icons/i_level" + (selectedTournament+1), typeof(Texture2D));
			
			playerDef.lastSelectedTournament=selectedTournament;
			PreferencesManager.SavePlayerDefinition();
		}
		GUI.enabled =true;
		
		GUILayout.Space(380f*ratio);
		
		// The thumbnail is placed with absolute coordinates in the 380-unit gap left between the
		// two arrows.
		GUI.DrawTexture(new Rect(134*ratio, 0*ratio, 260f*ratio, 124*ratio), levelThumbnail);
		
		if(selectedTournament==AVAILABLE_LEVELS-1)
			GUI.enabled = false;
		
		
		// The right arrow pulses when the next tournament has no games played and the player's
		// level meets its MinLvl. The first test short-circuits, so index+1 is read only while
		// below the cap.
		if(selectedTournament<AVAILABLE_LEVELS-1 && ((MultiplayerTournamentProgress) progresses[selectedTournament+1]).gamesPlayed==0 
		   && playerDef.lvl>=tournaments[selectedTournament+1].MinLvl)
			GUI.color = new Color(1,1,1,Mathf.Abs( Mathf.Sin(Time.realtimeSinceStartup*4))*0.5f+0.5f);
		
		if(GUILayout.Button(i_right,GUILayout.Width(80f*ratio), GUILayout.Height(80f*ratio)))
		{
			// Each arrow step clamps the index, reloads the thumbnail and saves the new selection.
			selectedTournament++;
			selectedTournament=Mathf.Min(AVAILABLE_LEVELS-1,selectedTournament);
			
			levelThumbnail=(Texture2D)Resources.Load("Icons/i_level" + (selectedTournament+1), typeof(Texture2D));
			
			playerDef.lastSelectedTournament=selectedTournament;
			PreferencesManager.SavePlayerDefinition();
		}
		GUI.enabled =true;
		GUI.color=new Color(1,1,1,1);
		GUILayout.EndHorizontal();
		
		GUILayout.Space(15f*ratio);
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		
		GUILayout.Label(t.Name, Styles.Instance.emptyBigStyle , GUILayout.Width(160f*ratio), GUILayout.Height(34f*ratio));
		
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.Space(-4f*ratio);
		
		GUILayout.Label(t.Description, Menu.Instance.emptyStyleCenter , GUILayout.Width(540f*ratio), GUILayout.Height(34f*ratio));
		
		GUILayout.Space(10*ratio);
		GUILayout.BeginHorizontal();
		
		GUILayout.Space(138*ratio);
		if(playerDef.lvl < t.MinLvl)
		{
			
			GUILayout.Label(i_lock , Menu.Instance.frameStyle , GUILayout.Width(57f*ratio), GUILayout.Height(57f*ratio));
			
			
			GUILayout.Space(10*ratio);
			
			string sss = Menu.Instance.Lang.GetString("reach_level_unlock");
			// The localized text holds "??" as the slot for the level, e.g. MinLvl 5 puts 5 there.
			sss = sss.Replace("??", t.MinLvl+"");
			GUILayout.Label(sss, Menu.Instance.emptyStyle , GUILayout.Width(124f*ratio), GUILayout.Height(57f*ratio));
		}
		
		GUILayout.Space(45*ratio);
		// The count shows only when above zero; an unlocked tournament without one gets a faded "
		// -" placeholder, and a locked one gets neither.
		if(pr!=null  && pr.tournamentMedalTimes>0)
		{
			GUILayout.Label(new GUIContent( (pr.tournamentMedalTimes)+ " ",i_medal), Menu.Instance.frameStyle , GUILayout.Width(80f*ratio), GUILayout.Height(57f*ratio));
			GUILayout.Space(10*ratio);
		}else if(playerDef.lvl>=t.MinLvl)
		{
			GUI.color = new Color(1,1,1,0.5f);
			GUILayout.Label(new GUIContent(" -",i_medal), Menu.Instance.frameStyle , GUILayout.Width(80f*ratio), GUILayout.Height(57f*ratio));
			GUILayout.Space(10*ratio);
			GUI.color = new Color(1,1,1,1);
		}
		
		
		if(pr!=null && pr.tournamentWonTimes>0)
		{
			GUILayout.Label(new GUIContent((pr.tournamentWonTimes)+ " ",i_belt), Menu.Instance.frameStyle , GUILayout.Width(80f*ratio), GUILayout.Height(57f*ratio));			
			GUILayout.Space(10*ratio);
		}else if(playerDef.lvl>=t.MinLvl)
		{
			GUI.color = new Color(1,1,1,0.5f);
			GUILayout.Label(new GUIContent(" -",i_belt), Menu.Instance.frameStyle , GUILayout.Width(80f*ratio), GUILayout.Height(57f*ratio));
			GUILayout.Space(10*ratio);
			GUI.color = new Color(1,1,1,1);
		}
		
		// An empty label keeps the row 57 units tall even when the row has no other labels.
		GUILayout.Label("", emptyStyle , GUILayout.Height(57f*ratio));
		
		GUILayout.EndHorizontal();
		
		
		GUILayout.Space(10*ratio);
		GUILayout.BeginHorizontal();
		
		GUILayout.Space(138*ratio);
		// Entering is disabled while the player's level is below MinLvl.
		if(playerDef.lvl<t.MinLvl)
			GUI.enabled = false;
		
		if(playerDef.menuTutorialStage==9)
			GUI.color = new Color(1,1,1,Mathf.Abs( Mathf.Sin(Time.realtimeSinceStartup*4))*0.5f+0.5f);
		
		if(GUILayout.Button(Menu.Instance.Lang.GetString("enter_tournament"), Menu.Instance.yellowButtonStyle, GUILayout.Width(260f*ratio), GUILayout.Height(57f*ratio)))
		{
			
			NextScreen(new TournamentProgressScreen(), this);
			
		}
		GUI.enabled = true;
		GUI.color=new Color(1,1,1,1);
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(new GUIContent(Menu.Instance.Lang.GetString("reward_for_won")+":"), Menu.Instance.emptyStyleCenter, GUILayout.Width(160f*ratio), GUILayout.Height(57f*ratio));
		// The reward is 5 plus 5 per TournamentId, rounded, e.g. TournamentId 2 gives 15 coins.
		GUILayout.Label(new GUIContent(" "+ (5 + Mathf.RoundToInt(5*t.TournamentId)),i_coins), Menu.Instance.emptyStyleCenter, GUILayout.Width(60f*ratio), GUILayout.Height(57f*ratio));
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.EndArea();
	}

	protected override void ActionsArea()
	{
		if(GUILayout.Button(i_back, Menu.Instance.greyButtonStyle, GUILayout.Width(57f*ratio), GUILayout.Height(57f*ratio)))
		{
			PreviousScreen();
		}
		
	}

	protected override void OnScreenChanged()
	{

	}
}
