/*
 * Shows the player's current season in the last-selected tournament: seven match slots coloured by
 * result, a win-count bar with medal and belt markers, and buttons to reset a lost match for gold,
 * start a season or load the next match. The constructor takes the tournament list and
 * per-tournament progress from Menu.Instance and picks both with
 * PreferencesManager.PlayerDefinition.lastSelectedTournament. If that progress was never entered,
 * the constructor starts a season at once. DoDrawGUI reads progress on every GUI pass, so changes
 * from the reset and start buttons appear on the next frame. OnScreenChanged runs the
 * accomplishment and level-up checks and, when signed in and online, submits leaderboard and
 * achievement progress.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;

public class TournamentProgressScreen : MenuScreen {

		GLTournament tournament ;
		MultiplayerTournamentProgress progress;
		MultiplayerTournamentProgress overallProgress;
		/// <summary>
		/// Set while the match slots are drawn to the last report among them; the reset button
		/// reads it only when gamesReports is non-empty, so it is assigned earlier in the same
		/// pass.
		/// </summary>
		GameReport lastReport;

		/// <summary>
		/// Both lists are replaced in the constructor by Menu's lists and are read with the same
		/// index, so entry i of progresses belongs to entry i of tournaments.
		/// </summary>
		System.Collections.Generic.List<GLTournament> tournaments= new System.Collections.Generic.List<GLTournament>();
		System.Collections.ArrayList progresses = new System.Collections.ArrayList();
		
		
		
		
		int selectedTournament ;
	
		public static int AVAILABLE_LEVELS=4;
	
		GUIStyle emptyStyle = new GUIStyle();
	
		//--------------------------------------
		//tutorial9
		BaseWindow tutorial9Window ;
		//--------------------------------------
		Texture2D levelThumbnail;
	
		public TournamentProgressScreen()
		{
			overallProgress=Menu.Instance.OverallProgress;
			tournaments=TournamentsManager.AvailableTournaments();
			progresses=Menu.Instance.Progresses;
			// The same saved index must be valid in both lists or the indexer throws, and the
			// ArrayList entry must be a MultiplayerTournamentProgress for the cast to succeed.
			tournament=tournaments[PreferencesManager.PlayerDefinition.lastSelectedTournament];
			progress=(MultiplayerTournamentProgress)progresses[PreferencesManager.PlayerDefinition.lastSelectedTournament];
		


							// A tournament never entered gets its season started here, so its
							// counters are reset, saved and reported before the first draw.
							if(!progress.entered)
									StartNewSeason(progress);
			tutorial9Window=new MenuTutorialWindow(tutorialRect, Menu.Instance.Lang.GetString("menu_tutorial10"), Menu.Instance.Lang.GetString("menu_tutorial10_msg"));
			// The icon path comes from TournamentId, e.g. TournamentId 2 loads Icons/i_level2.
			levelThumbnail=(Texture2D)Resources.Load("Icons/i_level" + tournament.TournamentId, typeof(Texture2D));

			// The checks and popups run once, while the screen is built.
			OnScreenChanged();
			CheckPopups();

		}
		
		protected override void DoDrawGUI()
		{
			// A fixed 540 by 412 design area centred on screen and scaled by ratio; all rects
			// below are in this area's local space.
			GUILayout.BeginArea(new Rect(Screen.width/2-270f*ratio, Screen.height/2-(196)*ratio, 540f*ratio, 412*ratio));
	
			

			GUI.DrawTexture(new Rect(280f*ratio,0, 260f*ratio, 124*ratio), levelThumbnail);


			GUILayout.Label( Menu.Instance.Lang.GetString("season")+" "+ progress.tournamentPlayedTimes + "", Styles.Instance.frameBigStyle, GUILayout.Width(260f*ratio), GUILayout.Height(57f*ratio));
			GUI.Label(new Rect(2f*ratio,95*ratio, 260*ratio, 30*ratio), "Matches:",Menu.instance.emptyStyle);

			// The three spaces add up to 77 units, one slot pitch (57 wide plus 10 gap), which
			// moves the slot row below the header.
			GUILayout.Space(10f*ratio);
			GUILayout.Space(57f*ratio);
			GUILayout.Space(10f*ratio);
		


			GUILayout.BeginHorizontal();

			// Slots with a report show a win or loss icon on a green or red style; the remaining
			// slots show their number on black.
			for(int i=0;i<7;i++)
			{
				GUIStyle rr=Styles.Instance.matchBlackStyle;
				GUIContent rrr=new GUIContent( (i+1).ToString());
				
				if(i<progress.gamesReports.Length)
				{
					GameReport r=progress.gamesReports[i];
					
					rr=r.won ? Styles.Instance.matchGreenStyle : Styles.Instance.matchRedStyle ;
					rrr= new GUIContent( string.Empty , r.won ?  i_wins : i_looses );
					lastReport=r;
				}
				GUILayout.Label(rrr,rr , GUILayout.Width(57f*ratio), GUILayout.Height(57f*ratio));
				GUILayout.Space(10f*ratio);
			}
			
			GUILayout.Space(10f*ratio);
			
			if(GUILayout.Button(Images.Instance.i_history, Menu.Instance.greyButtonStyle,GUILayout.Width(57f*ratio), GUILayout.Height(57f*ratio)))
			{
				NextScreen(new HistoryScreen(tournament),this);
			}
			GUILayout.EndHorizontal();

			GUILayout.Space(10f*ratio);
			GUILayout.Space(57f*ratio);
			GUILayout.Space(10f*ratio);

	
		
		


			// In the progress row each win is 77 units wide, the same pitch as a slot, so 3 wins
			// fill 231 units.
			int p_y = 201;
			
			GUIStyle progressStyle = new GUIStyle();
			progressStyle.padding.top=Mathf.RoundToInt(8f*ratio);
			progressStyle.padding.bottom=Mathf.RoundToInt(8f*ratio);
			
			GUI.Label(new Rect(0f*ratio,p_y*ratio, 540f*ratio, 57f*ratio),string.Empty, Styles.Instance.progressBorderStyle);
			
			if(progress.gamesWon>0)
				GUI.Label(new Rect(0f*ratio,p_y*ratio, 77*progress.gamesWon*ratio, 57f*ratio),string.Empty, Styles.Instance.progressFillStyle);

	
			// Markers sit at the end of the segment for the required wins, e.g. WinsToGetMedal 4
			// puts the medal at 4*77-43 = 265 units and its boundary image at 4*77-30 = 278.
			GUI.Label(new Rect(tournament.WinsToGetMedal*77*ratio-43f*ratio, p_y*ratio, 57*ratio, 57*ratio), i_medal,progressStyle);	
			GUI.Label(new Rect(tournament.WinsToGetTitle*77*ratio-47f*ratio, p_y*ratio, 57*ratio, 57*ratio), i_belt,progressStyle);	
			GUI.DrawTexture(new Rect(tournament.WinsToGetMedal*77*ratio-30f*ratio, p_y*ratio, 57*ratio, 57*ratio), Images.Instance.i_progress_boundary);	
			GUI.DrawTexture(new Rect(tournament.WinsToGetTitle*77*ratio-30f*ratio, p_y*ratio, 57*ratio, 57*ratio), Images.Instance.i_progress_boundary);	

			GUILayout.BeginHorizontal();
			
			// The paid reset appears only after at least one match whose last report is a loss;
			// otherwise a 280-unit space keeps the right-hand button in the same place.
			if(progress.gamesReports.Length>0 && !lastReport.won  )
			{
				// With less than 5 gold the button is drawn disabled; GUI.enabled is restored
				// right after it so later controls stay active.
				if(!GLCostCalculator.haveEnoughGold(5.0f))
				{
					GUI.enabled  = false;
				}
			
				if(GUILayout.Button(new GUIContent(" "+5+ " - " + Menu.Instance.Lang.GetString("reset_match"), Images.Instance.i_gold), GUILayout.Width(260f*ratio), GUILayout.Height(57f*ratio)))
				{			
					// The last match is rolled back in both the tournament progress and the
					// overall progress before 5 gold is taken and the player definition saved.
					PreferencesManager.ResetLastMatch(progress);
				
					PreferencesManager.ResetLastMatch(overallProgress);
					PreferencesManager.PlayerDefinition.gold-=5;
					PreferencesManager.SavePlayerDefinition();
					
					InfinarioController.Instance.ReportResetMatch();
				
				}
				GUI.enabled=true;
				GUILayout.Space(20f*ratio);
				
			}
			else
				GUILayout.Space(280f*ratio);
			
			
			// Start season is offered when the tournament was never entered or gamesPlayed equals
			// the tournament's Matches; in every other case the next match can be played.
			if(!progress.entered || progress.gamesPlayed==tournament.Matches)
			{
				if(GUILayout.Button(Menu.Instance.Lang.GetString("start_season"), Menu.Instance.yellowButtonStyle, GUILayout.Width(260f*ratio), GUILayout.Height(57f*ratio)))
				{
					
					StartNewSeason(progress);
					
				}
				
				GUI.enabled = true;
			}
			else
			{
						
				// At tutorial stage 9 the button pulses with alpha |sin(4t)|*0.5+0.5, which ranges
				// from 0.5 to 1.
				if(playerDef.menuTutorialStage==9)
					GUI.color = new Color(1,1,1,Mathf.Abs( Mathf.Sin(Time.realtimeSinceStartup*4))*0.5f+0.5f);
			
				string s = Menu.Instance.Lang.GetString("play_next_match");
				
				if(GUILayout.Button(s , Menu.Instance.yellowButtonStyle, GUILayout.Width(260f*ratio), GUILayout.Height(57f*ratio)))
				{
					
					//--------------------------------
					//tutorial 9
					playerDef.menuTutorialStage=10;
					// The tutorial stage has just moved from 9 to 10 and is saved before the level
					// loads, so the pulse does not come back.
					PreferencesManager.SavePlayerDefinition();
					//--------------------------------
					ScreenManager.LoadLevelWithLoadingScreenMultiplayer("GamePlayLevel"+tournament.TournamentId, new object[2]{tournament, progress});
					// The level named GamePlayLevel plus the TournamentId has been requested with
					// tournament and progress as its two arguments; the start is reported after
					// that.
					InfinarioController.Instance.ReportStartedOnlineGame();
						
				}
				GUI.enabled =true;
				GUI.color = new Color(1,1,1,1);
			}
			GUILayout.EndHorizontal();

			GUILayout.EndArea();

			// The base screen and then the tutorial window are drawn after the area closes, so
			// they overlay it.
			base.DoDrawGUI();

			if(tutorial9Window!=null && tutorial9Window.Showing)
				tutorial9Window.drawOnGUI();
		}
	
		protected override void ActionsArea()
		{

			if(GUILayout.Button(Images.Instance.i_fighter_white, Menu.Instance.greyButtonStyle, GUILayout.Width(57f*ratio), GUILayout.Height(57f*ratio)))
			{
				NextScreen(new FighterScreen(),this);
			}
			GUILayout.Space(10f*ratio);
			if(GUILayout.Button(i_leaderboard, Menu.Instance.greyButtonStyle, GUILayout.Width(57f*ratio), GUILayout.Height(57f*ratio)))
			{	
				// Authentication completes through the callback; only on success is the UI shown
				// and signedInGPS set and saved, and OnScreenChanged needs that flag before it
				// submits.
				Social.localUser.Authenticate((bool success) => {
					if(success)
					{
						Social.ShowLeaderboardUI();
						playerDef.signedInGPS = true;
						PreferencesManager.SavePlayerDefinition();
					}
				});
			}
			GUILayout.Space(10f*ratio);
			if(GUILayout.Button(i_achievements, Menu.Instance.greyButtonStyle, GUILayout.Width(57f*ratio), GUILayout.Height(57f*ratio)))
			{	
				Social.localUser.Authenticate((bool success) => {
					if(success)
					{
						Social.ShowAchievementsUI();
						playerDef.signedInGPS = true;
						PreferencesManager.SavePlayerDefinition();
					}
				});

			}			
			GUILayout.Space(10f*ratio);
			if(GUILayout.Button(Images.Instance.i_cart, Menu.Instance.greyButtonStyle, GUILayout.Width(60f*ratio), GUILayout.Height(57f*ratio)))
			{
				NextScreen(new CoinsScreen(),this);
			}
			GUILayout.Space(10f*ratio);
			if(GUILayout.Button(i_back, Menu.Instance.greyButtonStyle, GUILayout.Width(57f*ratio), GUILayout.Height(57f*ratio)))
			{
				PreviousScreen();
			}
	
		}
		/// <summary>
		/// Adds one to the season counter, clears the per-season counters, flags and report list,
		/// and marks the progress entered. It then saves the progress and reports the tournament id
		/// with the new season number.
		/// </summary>
		private void StartNewSeason(MultiplayerTournamentProgress pr)
		{
			pr.tournamentPlayedTimes+=1;
			pr.gamesLost=0;
			pr.gamesLostInRow=0;
			pr.gamesPlayed=0;
			pr.gamesPlayedFinished=0;
			pr.gamesWon=0;
			pr.gamesWonInRow=0;
			pr.completed=false;
			pr.medal=false;
			pr.belt=false;
			pr.gamesReports=new GameReport[0];
			pr.lastGameWon=false;
			
			pr.entered = true;
			
		
			PreferencesManager.SaveMultiplayerTournamentProgress(pr);

			InfinarioController.Instance.ReportStartedTournament(pr.tournamentId,pr.tournamentPlayedTimes);
		}
		
			protected override void OnScreenChanged()
			{	
				
				Debug.Log(selectedTournament);

				// Accomplishments are checked against both the overall and the current progress,
				// then level-up and unlocked-tournament popups, using the base class windows cast
				// to their concrete types.
				AchievementsManager.CheckAccomplishement(overallProgress, progress,(AccomplishmentWindow)accomplishementWindow);
				AchievementsManager.CheckLevelUp((LevelUpWindow)levelupWindow,(UnlockedTournamentWindow)unlockedTournamentWindow);
				
				// A submission needs an earlier successful sign-in and internet access; each
				// submission authenticates on its own and submits only on success.
				if(playerDef.signedInGPS && InternetChecker.InternetAllowed())
				Social.localUser.Authenticate((bool success) => {
					if(success)
					AchievementsManager.SubmitLeaderboardProgress(overallProgress,progress,playerDef);
				});		
				
				if(playerDef.signedInGPS && InternetChecker.InternetAllowed())
				Social.localUser.Authenticate((bool success) => {
					if(success)
					AchievementsManager.SubmitAchievementsProgress(overallProgress,playerDef);
				});	
							
				
				
			}
}
