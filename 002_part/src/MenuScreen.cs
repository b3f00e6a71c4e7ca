/*
 * Base class for the game's menu screens, drawn with Unity's immediate-mode GUI. The constructor
 * loads shared icon textures and builds a fixed set of popup windows sized by a screen-height
 * ratio. DoDrawGUI lays out fixed areas that subclasses fill through virtual hooks, then draws
 * whichever popups are showing and handles the escape key. Screens link to each other through
 * nextScreen and previousScreen: NextScreen or PreviousScreen records the target, and a later
 * ChangeScreen call swaps Menu.screen to it. CheckPopups reads ScreenManager.Args to advance
 * tutorial stages and update counters, then asks a server, through a coroutine on Menu.Instance,
 * which ad offer window to open.
 */
using System;
using UnityEngine;
using System.Collections;


/// <summary>
/// Abstract but with no abstract members: a subclass overrides only the empty hooks it needs, and a
/// subclass that overrides nothing draws just the status bar and the popups.
/// </summary>
public abstract class MenuScreen {

	//The transition system
	private MenuScreen nextScreen;
	/// <summary>
	/// nextScreen is the screen ChangeScreen will switch to; previousScreen is set by whichever
	/// screen navigated here, and PreviousScreen returns to it.
	/// </summary>
	private MenuScreen previousScreen;


	/// <summary>
	/// Scale factor for every size in the class, relative to a layout 480 units tall; e.g. a
	/// 960-pixel-high screen gives 2, so a 280-wide window becomes 560 pixels. It is read once per
	/// instance when the object is constructed.
	/// </summary>
	protected float ratio = Screen.height/480f;

	/// <summary>
	/// Cached player data that Refresh re-reads, while StatusBar and the popup counters go to
	/// PreferencesManager.PlayerDefinition directly.
	/// </summary>
	protected PlayerDefinition playerDef;

	//ICONS
	protected Texture2D i_leaderboard,
						i_achievements,
						i_back,
						i_settings,
                        i_exit,
						i_right,
						i_left,
						i_completed,
						i_medal,
						i_belt,
						i_lock,
						i_attack,
						i_defense,
						i_special,
						i_kick,
						i_wins,
						i_looses,
						i_coins,
						i_coins_gold,
						i_plus,
						i_level,
						i_xp,
						i_rules,
						i_prog_completed,
						i_prog_medal,
						i_prog_belt,
					    i_prog_completed_t,
						i_prog_medal_t,
						i_prog_belt_t,
						i_prog_levelup_t,
						i_special_energy,
						i_special_armor,
						i_special_invisibility,
						lightTexture,
						i_match_won,
						i_match_lost,
						i_match_unknown,
						i_feedback,
						i_fighter,
						i_tournament,
						headlineTexture;
	
	
	//WINDOWS
	protected BaseWindow noConnectionWindow,
						 accomplishementWindow,
						 levelupWindow,
						 invitationWindow,
						 shareWindow,
						 rateWindow,
						 updateWindow,
						 unlockedTournamentWindow,
					     proWindow,
						 earnWindow,
						 dailyRewardWindow,
						 offerBoostSkillsWindow,
						 recoveryWindow,
						 offerEquipmentWindow,
						 offerRecoveryWindow,
						 offerResetMatchWindow,
						 offerUnlockSpecialsWindow;

	/// <summary>
	/// Same centered 280 by 278 rect as the no-connection window.
	/// </summary>
	protected Rect tutorialRect;

	private Vector2 scale, pivotPoint;

	/// <summary>
	/// Aggregate tournament progress taken at construction; StatusBar reads its win and loss counts
	/// on every draw.
	/// </summary>
	private MultiplayerTournamentProgress overallProgress;
	
	
	public MenuScreen () {
	
		// Screens shorter than 480 pixels are not scaled down: a 320-pixel screen would give about
		// 0.67, but ratio is set to 1, so content keeps its base size.
		if (Screen.height < 480) {
			ratio = 1;
		}
		
		playerDef = PreferencesManager.PlayerDefinition;
		
		//LOAD TEXTURES
		i_leaderboard = (Texture2D)Resources.Load("Icons/i_leaderboard", typeof(Texture2D));
		// Each cast assumes the asset at that path under a Resources folder is a texture; a
		// missing asset leaves the field null.
		i_achievements = (Texture2D)Resources.Load("Icons/i_achievements", typeof(Texture2D));
		i_back = (Texture2D)Resources.Load("Icons/i_back", typeof(Texture2D));
		i_right = (Texture2D)Resources.Load("Icons/i_right", typeof(Texture2D));
		i_left = (Texture2D)Resources.Load("Icons/i_left", typeof(Texture2D));
		i_settings = (Texture2D)Resources.Load("Icons/i_settings", typeof(Texture2D));
        i_exit = (Texture2D)Resources.Load("Icons/i_exit", typeof(Texture2D));
		i_completed = (Texture2D)Resources.Load("Icons/i_completed", typeof(Texture2D));
		i_medal = (Texture2D)Resources.Load("Icons/i_medal", typeof(Texture2D));
		i_belt = (Texture2D)Resources.Load("Icons/i_belt", typeof(Texture2D));
		i_lock = (Texture2D)Resources.Load("Icons/i_lock", typeof(Texture2D));
		i_attack = (Texture2D)Resources.Load("Icons/i_attack", typeof(Texture2D));
		i_defense = (Texture2D)Resources.Load("Icons/i_defense", typeof(Texture2D));
		i_special = (Texture2D)Resources.Load("Icons/i_special", typeof(Texture2D));
		i_kick = (Texture2D)Resources.Load("Icons/i_kick", typeof(Texture2D));
		i_wins = (Texture2D)Resources.Load("Icons/i_wins", typeof(Texture2D));
		i_looses = (Texture2D)Resources.Load("Icons/i_looses", typeof(Texture2D));
		i_coins = (Texture2D)Resources.Load("Icons/i_coins", typeof(Texture2D));
		i_coins_gold = (Texture2D)Resources.Load("Icons/i_coins_gold", typeof(Texture2D));
		i_plus = (Texture2D)Resources.Load("Icons/i_plus", typeof(Texture2D));
		// Asset names differ from field names here (i_levels) and for i_fighter (i_friend), and
		// the three special icons load the variants ending in 2, so match by path when swapping
		// art.
		i_level = (Texture2D)Resources.Load("Icons/i_levels", typeof(Texture2D));
		i_xp = (Texture2D)Resources.Load("Icons/i_xp", typeof(Texture2D));
		i_feedback = (Texture2D)Resources.Load("Icons/i_feedback", typeof(Texture2D));
		i_rules = (Texture2D)Resources.Load("Icons/i_rules", typeof(Texture2D));
		i_prog_completed = (Texture2D)Resources.Load("Icons/i_prog_completed", typeof(Texture2D));
		i_prog_medal = (Texture2D)Resources.Load("Icons/i_prog_medal", typeof(Texture2D));
		i_prog_belt = (Texture2D)Resources.Load("Icons/i_prog_belt", typeof(Texture2D));
		i_prog_completed_t = (Texture2D)Resources.Load("Icons/i_prog_completed_t", typeof(Texture2D));
		i_prog_medal_t = (Texture2D)Resources.Load("Icons/i_prog_medal_t", typeof(Texture2D));
		i_prog_belt_t = (Texture2D)Resources.Load("Icons/i_prog_belt_t", typeof(Texture2D));
		i_prog_levelup_t = (Texture2D)Resources.Load("Icons/i_prog_levelup_t", typeof(Texture2D));
		i_special_energy = (Texture2D)Resources.Load("Icons/i_special_energy2", typeof(Texture2D));
		i_special_armor = (Texture2D)Resources.Load("Icons/i_special_armor2", typeof(Texture2D));
		i_special_invisibility = (Texture2D)Resources.Load("Icons/i_special_invisibility2", typeof(Texture2D));
		i_match_won = (Texture2D)Resources.Load("Icons/i_match_won", typeof(Texture2D));
		i_match_lost = (Texture2D)Resources.Load("Icons/i_match_lost", typeof(Texture2D));
		i_match_unknown = (Texture2D)Resources.Load("Icons/i_match_unknown", typeof(Texture2D));
		// headline and background_light come from the Resources root rather than the Icons folder.
		headlineTexture = (Texture2D)Resources.Load("headline", typeof(Texture2D));
		i_tournament = (Texture2D)Resources.Load("Icons/i_tournament", typeof(Texture2D));
		i_fighter = (Texture2D)Resources.Load("Icons/i_friend", typeof(Texture2D));
		lightTexture = (Texture2D)Resources.Load("background_light", typeof(Texture2D));

		
		
		//WINDOWS
		noConnectionWindow = new NoConnectionWindow(
			new  Rect(Screen.width/2-140*ratio,Screen.height/2-139*ratio, 280*ratio, 278*ratio)
			);
		
		// Every window uses a 280-wide rect centered on screen, with y set half its height above
		// the center; e.g. at ratio 1 on an 800x480 screen this one sits at (260, 68) with size
		// 280x345.
		accomplishementWindow = new AccomplishmentWindow(
			new  Rect(Screen.width/2-140*ratio,Screen.height/2-172*ratio, 280*ratio, 345*ratio),
			this,
			i_coins, 
			i_xp);
		
		levelupWindow = new LevelUpWindow(
			new  Rect(Screen.width/2-140*ratio,Screen.height/2-139*ratio, 280*ratio, 278*ratio),
			this,
		    i_prog_levelup_t);
		
		// Gets the same friend connection manager singleton that DoDrawGUI polls for a pending
		// invitation.
		invitationWindow = new InvitationWindow(
			new  Rect(Screen.width/2-140*ratio,Screen.height/2-172*ratio, 280*ratio, 345*ratio),
			FriendConnectionManager.Instance);
		
		shareWindow = new ShareWindow(
			new  Rect(Screen.width/2-140*ratio,Screen.height/2-172*ratio, 280*ratio, 345*ratio),
			i_coins_gold);
	
		rateWindow = new RateWindow(
			new  Rect(Screen.width/2-140*ratio,Screen.height/2-172*ratio, 280*ratio, 345*ratio));
		
		updateWindow = new UpdateWindow(new  Rect(Screen.width/2-140*ratio,Screen.height/2-172*ratio, 280*ratio, 345*ratio));
		
		// The taller windows keep the same width and horizontal centering; only their heights and
		// y offsets differ.
		proWindow = new UpgradeProWindow(new Rect(Screen.width/2-140*ratio,Screen.height/2-206*ratio, 280*ratio, 412*ratio));

		unlockedTournamentWindow = new UnlockedTournamentWindow(new Rect(Screen.width/2-140*ratio,Screen.height/2-206*ratio, 280*ratio, 412*ratio), this);

		earnWindow = new EarnWindow(new Rect(Screen.width/2-140*ratio,Screen.height/2-133*ratio, 280*ratio, 267*ratio),this);

		dailyRewardWindow = new DailyRewardWindow(new Rect(Screen.width/2-140*ratio,Screen.height/2-105*ratio, 280*ratio, 210*ratio), this);

		offerBoostSkillsWindow = new OfferBoostSkillsWindow(new Rect(Screen.width/2-140*ratio,Screen.height/2-186*ratio, 280*ratio, 372*ratio));
		recoveryWindow = new RecoveryWindow(new Rect(Screen.width/2-140*ratio,Screen.height/2-152*ratio, 280*ratio, 305*ratio));
		offerEquipmentWindow = new OfferEquipmentWindow(new Rect(Screen.width/2-140*ratio,Screen.height/2-196*ratio, 280*ratio, 392*ratio));
		offerRecoveryWindow = new OfferRecoveryWindow(new Rect(Screen.width/2-140*ratio,Screen.height/2-177*ratio, 280*ratio, 355*ratio));
		offerResetMatchWindow = new OfferResetMatchWindow(new Rect(Screen.width/2-140*ratio,Screen.height/2-177*ratio, 280*ratio, 355*ratio));
		offerUnlockSpecialsWindow = new OfferUnlockSpecialsWindow(new Rect(Screen.width/2-140*ratio,Screen.height/2-177*ratio, 280*ratio, 355*ratio));

		tutorialRect = new Rect(Screen.width/2-140*ratio,Screen.height/2-139*ratio, 280*ratio, 278*ratio);

		// Menu.Instance must already be set when any screen is constructed, because it is
		// dereferenced here.
		overallProgress = Menu.Instance.OverallProgress;
	}

	/// <summary>
	/// Public and non-virtual, so subclasses change drawing by overriding DoDrawGUI or its hooks
	/// rather than this method.
	/// </summary>
	public void DrawGUI () {
		DoDrawGUI ();
	}
	
	
	/// <summary>
	/// Order matters in immediate-mode GUI, because later calls paint over earlier ones: page
	/// content comes first, then the status bar, then the popups on top, and the escape check runs
	/// last.
	/// </summary>
	protected virtual void DoDrawGUI () {
		Bottom();
		
		// The left column spans from 270 units left of center up to the center line; the right
		// column starts 10 units right of center, which leaves a gap, and is 10 units narrower.
		GUILayout.BeginArea (new Rect (Screen.width/2 - 270*ratio, Screen.height/2-196*ratio, 270*ratio, 412*ratio));
		LeftColumn ();	
		GUILayout.EndArea ();
		
		GUILayout.BeginArea (new Rect (Screen.width/2 + 10*ratio, Screen.height/2-196*ratio, 260*ratio, 412*ratio));
		RightColumn ();	
		GUILayout.EndArea ();
	
		// The actions strip starts 335 units below the columns' top (center plus 139) and spans
		// both columns; the flexible space pushes ActionsArea's controls to the right end.
		GUILayout.BeginArea (new Rect (Screen.width/2 - 270*ratio, Screen.height/2-196*ratio+335*ratio, 540*ratio, 60*ratio));
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		ActionsArea ();
		GUILayout.EndHorizontal();
		GUILayout.EndArea ();
		
		
		// The area extends 20 units past the left and top edges and is 40 units wider than the
		// screen, so the bar background runs off screen; StatusBar moves its content back down by
		// 20.
		GUILayout.BeginArea (new Rect (-20*ratio, -20*ratio, Screen.width+40*ratio, 50*ratio));
		StatusBar ();	
		GUILayout.EndArea ();
		
		// Absolute runs outside any layout area, for subclasses that draw at fixed rects.
		Absolute ();

		// This is set again on every draw while an invitation is pending, so closing the window
		// only lasts once PendingInvitation is null.
		if (FriendConnectionManager.Instance.PendingInvitation != null) {
			invitationWindow.Showing = true;
		}

		// Several windows can be showing at once; they draw in this order, so the later ones, such
		// as the offer windows, end up on top.
		if (noConnectionWindow.Showing) noConnectionWindow.drawOnGUI();
		if (unlockedTournamentWindow != null && unlockedTournamentWindow.Showing) unlockedTournamentWindow.drawOnGUI();
		if (levelupWindow.Showing) levelupWindow.drawOnGUI();
		if (accomplishementWindow.Showing) accomplishementWindow.drawOnGUI();
		if (invitationWindow.Showing) invitationWindow.drawOnGUI();
		if (shareWindow.Showing) shareWindow.drawOnGUI();
		if (rateWindow.Showing) rateWindow.drawOnGUI();
		if (proWindow.Showing) proWindow.drawOnGUI();
		if (earnWindow.Showing) earnWindow.drawOnGUI();
		if (dailyRewardWindow.Showing) dailyRewardWindow.drawOnGUI();
		if (updateWindow.Showing) updateWindow.drawOnGUI();
		if (offerBoostSkillsWindow.Showing) offerBoostSkillsWindow.drawOnGUI();
		if (recoveryWindow.Showing) recoveryWindow.drawOnGUI();
		if (offerEquipmentWindow.Showing) offerEquipmentWindow.drawOnGUI();
		if (offerRecoveryWindow.Showing) offerRecoveryWindow.drawOnGUI();
		if (offerResetMatchWindow.Showing) offerResetMatchWindow.drawOnGUI();
		if (offerUnlockSpecialsWindow.Showing) offerUnlockSpecialsWindow.drawOnGUI();

		// Escape handling comes after the popups and does not check them, so pressing escape goes
		// back a screen even while a popup is open.
		Back ();
	}

	/// <summary>
	/// Override this to change or suppress escape handling; the base version calls PreviousScreen,
	/// which needs previousScreen to be set.
	/// </summary>
	protected virtual void Back() {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			PreviousScreen();
		}

	}

	/// <summary>
	/// Called by PreviousScreen on the screen being returned to, before the current screen's
	/// OnScreenLeave.
	/// </summary>
	protected virtual void OnScreenChanged() {
	}
	
	/// <summary>
	/// These hooks are filled by subclasses; each one runs inside the matching area that DoDrawGUI
	/// sets up, except Bottom, which runs first with no area.
	/// </summary>
	protected virtual void Bottom () {
	}
	
	protected virtual void LeftColumn () {		
	}
	
	protected virtual void RightColumn () {		
	}
	
	protected virtual void ActionsArea() {		
	}
	
	protected virtual void Absolute() {
	}
	
	//COMMON WIDGETS
	protected void StatusBar() {
		// An empty label in the thumbnail style serves as the bar's background across the whole
		// area.
		GUI.Label(new Rect(0,0,Screen.width+40*ratio,50*ratio),string.Empty, Styles.Instance.thumbnailLabelStyle);
		
		// Moves the row down past the 20-unit overhang at the area's top edge.
		GUILayout.Space(20*ratio);
		
		GUILayout.BeginHorizontal();
		GUILayout.Space(10*ratio);

		GUILayout.Label(new GUIContent(PreferencesManager.PlayerDefinition.nick), Styles.Instance.emptyWhiteStyle, GUILayout.Height(30*ratio), GUILayout.Width(110*ratio));
		
		GUILayout.Space(10*ratio);

		// The XP needed for the next level, rounded to an int for display.
		int LVL_XP = Mathf.RoundToInt(GLCostCalculator.calculateNextLevelXp(PreferencesManager.PlayerDefinition.lvl));
		// Levels up to 10 look up a per-level localized key such as "level 3"; higher levels
		// localize only "level" and append the number, e.g. "level 12", in a label 10 units
		// narrower.
		if (PreferencesManager.PlayerDefinition.lvl <= 10) {
			string lvl = " " + Menu.Instance.Lang.GetString("level " + PreferencesManager.PlayerDefinition.lvl);
			GUILayout.Label( new GUIContent(lvl, i_level), Styles.Instance.emptyWhiteStyle, GUILayout.Height(30*ratio), GUILayout.Width(130*ratio));
		} else {
			GUILayout.Label( new GUIContent(" " + Menu.Instance.Lang.GetString("level") + " " + PreferencesManager.PlayerDefinition.lvl, i_level), Styles.Instance.emptyWhiteStyle, GUILayout.Height(30*ratio), GUILayout.Width(120*ratio));
		}

		// Shown as current XP over next-level XP, e.g. " 150/400".
		GUILayout.Label( new GUIContent(" " + PreferencesManager.PlayerDefinition.ptsXP + "/" + LVL_XP, i_xp), Styles.Instance.emptyWhiteStyle, GUILayout.Height(30*ratio), GUILayout.Width(140*ratio));
		GUILayout.Label( new GUIContent(" "+ overallProgress.gamesWon, Images.Instance.i_wins_color), Styles.Instance.emptyWhiteStyle, GUILayout.Height(30*ratio), GUILayout.Width(60*ratio));
		GUILayout.Label( new GUIContent(" "+ overallProgress.gamesLost, Images.Instance.i_looses_color), Styles.Instance.emptyWhiteStyle, GUILayout.Height(30*ratio), GUILayout.Width(60*ratio));
		
		// The flexible space pushes health, money and gold to the right end of the bar.
		GUILayout.FlexibleSpace();
		
		GUILayout.Label(new GUIContent(" " + PreferencesManager.PlayerDefinition.health + "%", Images.Instance.i_health), Styles.Instance.emptyWhiteStyle, GUILayout.Height(30*ratio), GUILayout.Width(60*ratio));
		GUILayout.Label(new GUIContent(" " + PreferencesManager.PlayerDefinition.money, i_coins), Styles.Instance.emptyWhiteStyle, GUILayout.Height(30*ratio), GUILayout.Width(80*ratio));
		GUILayout.Label(new GUIContent(" " + PreferencesManager.PlayerDefinition.gold, i_coins_gold), Styles.Instance.emptyWhiteStyle, GUILayout.Height(30*ratio), GUILayout.Width(60*ratio));
		
		GUILayout.Space(40*ratio);
		GUILayout.EndHorizontal();
		
	}

	/* Popups for ads */
	protected void CheckPopups() {
		// Args[0] must be a boxed int, because the cast unboxes it. Reason 1 only raises the share
		// counter; reasons 2, 4, 6 and 10 take the first branch, reasons 3, 5, 7 and 11 take the
		// second, and any other value changes nothing.
		if (ScreenManager.Args != null && ScreenManager.Args.Length > 0) {
			int reason = (int)ScreenManager.Args[0];

			if (reason == 1) {
				PreferencesManager.PlayerDefinition.popupsShareCounter ++;
				PreferencesManager.SavePlayerDefinition();

			} else {

				if (reason == 2 || reason == 4 || reason == 6 || reason == 10) {
					// Tutorial stage 6 or 7 jumps to 9, and stage 8 jumps to 9 only for reason 6.
					// A stage already moved to 9 by the first check cannot match the second.
					if (playerDef.menuTutorialStage == 6 || playerDef.menuTutorialStage == 7) {
						playerDef.menuTutorialStage = 9;
					}

					if (playerDef.menuTutorialStage == 8 && reason == 6) {
						playerDef.menuTutorialStage = 9;
					}

					// The counter is saved before the popup decision, so the count persists
					// whichever window opens.
					PreferencesManager.PlayerDefinition.popupsRateCounter ++;
					PreferencesManager.SavePlayerDefinition();

					// Only the exact value 4 opens the rate window, so it opens on the call that
					// raises the counter to 4; any other count requests an ad offer instead.
					if (PreferencesManager.PlayerDefinition.popupsRateCounter == 4) {
						rateWindow.Showing = true;
					} else {
						AdsManagerFyber.OFFER_TYPE offer = AdsManagerFyber.Instance.GetOfferTypeWonTournament(reason == 2);
						MultiplayerTournamentProgress progress = Menu.Instance.OverallProgress;

						// A context tag such as "match6" goes into the request, and
						// ShowOfferWindow reuses it to tag the chosen window.
						string contextMinigame = "match" + reason;
						// The query carries the player's wins, losses, ad counter, remaining
						// boost, health, id and specials flag.
						string url = "http://offers.example/offers/sfm37.php?wins=" + progress.gamesWon + "&losses=" + progress.gamesLost + "&games=" + PreferencesManager.PlayerDefinition.adsCounter + "&boost=" + PreferencesManager.PlayerDefinition.boostRemaining + "&health=" + PreferencesManager.PlayerDefinition.health + "&context=" + contextMinigame + "&id=" + PreferencesManager.PlayerDefinition.id + "&specials=" + PreferencesManager.PlayerDefinition.specialsEnabled;
						WWW www = new WWW (url);
						// The coroutine is started on Menu.Instance because MenuScreen derives
						// from no Unity type and cannot run coroutines itself; the request begins
						// when the WWW is constructed and is awaited inside the coroutine.
						Menu.Instance.StartCoroutine (ShowOfferWindow(www, reason));	
					}
				} else if (reason == 3 || reason == 5 || reason == 7 || reason == 11) {
					// Tutorial stage 6 advances to 7, and stage 8 jumps to 9 only for reason 7;
					// the save below runs whether or not the stage changed.
					if (playerDef.menuTutorialStage == 6) {
						playerDef.menuTutorialStage = 7;
					}
					
					if (playerDef.menuTutorialStage == 8 && reason == 7) {
						playerDef.menuTutorialStage = 9;
					}
					PreferencesManager.SavePlayerDefinition();
					
					AdsManagerFyber.OFFER_TYPE offer = AdsManagerFyber.Instance.GetOfferTypeLostTournament(reason == 3);
					MultiplayerTournamentProgress progress = Menu.Instance.OverallProgress;
					
					string contextMinigame = "match" + reason;
					string url = "http://offers.example/offers/sfm37.php?wins=" + progress.gamesWon + "&losses=" + progress.gamesLost + "&games=" + PreferencesManager.PlayerDefinition.adsCounter + "&boost=" + PreferencesManager.PlayerDefinition.boostRemaining + "&health=" + PreferencesManager.PlayerDefinition.health + "&context=" + contextMinigame + "&id=" + PreferencesManager.PlayerDefinition.id + "&specials=" + PreferencesManager.PlayerDefinition.specialsEnabled;
					WWW www = new WWW (url);
					Menu.Instance.StartCoroutine (ShowOfferWindow(www, reason));	
				}
			}
		
		} else {
		}

		// Cleared on every path, so the same arguments are not handled again on a later call.
		ScreenManager.Args = null;
	}

	/* TRANSITION SYSTEM */
	public void NextScreen(MenuScreen screen, MenuScreen previous) {
		// Called on the current screen: it records the target, links the target back to the given
		// previous screen and runs the leave hook; the actual switch happens when ChangeScreen is
		// called.
		nextScreen = screen;
		screen.previousScreen = previous;

		OnScreenLeave ();
	}
	
	public void PreviousScreen() {
		// previousScreen must be non-null here, because it is dereferenced.
		nextScreen = previousScreen;
		// Clearing the target's nextScreen stops its own ChangeScreen from jumping straight back
		// to this screen once it becomes active.
		previousScreen.nextScreen = null;
		// OnScreenChanged runs on the target before OnScreenLeave runs on this screen.
		previousScreen.OnScreenChanged ();
		OnScreenLeave ();
	}

	public void ChangeScreen () {
		// Does nothing until NextScreen or PreviousScreen has set a target; nextScreen is not
		// reset here.
		if (nextScreen != null) {
			Menu.screen = nextScreen;
		}
	}

	/// <summary>
	/// Runs from both NextScreen and PreviousScreen after the target is recorded but before
	/// Menu.screen changes.
	/// </summary>
	protected virtual void OnScreenLeave() {

	}

	/// <summary>
	/// Sets the flag only; the window is drawn on the next DoDrawGUI pass.
	/// </summary>
	public void ShowEarnWidow() {
		earnWindow.Showing = true;
	}

	/// <summary>
	/// Virtual, so subclasses can reload their own data along with the cached player definition.
	/// </summary>
	public virtual void Refresh() {
		playerDef = PreferencesManager.PlayerDefinition;
	}



	public void ShowDailyRewardWindow() {
		dailyRewardWindow.Showing = true;
	}

	/************************************************/
	// PRIVATE METHODS
	/***********************************************/
	private IEnumerator ShowOfferWindow(WWW www, int reason) {
		// Suspends until the request completes; Menu.Instance drives this coroutine from frame to
		// frame.
		yield return www;

		// The response body must be a bare integer offer code for Int32.Parse.
		int offer = Int32.Parse(www.text);

		// Offer 4, or any code when no rewarded ad is ready, shows an interstitial; codes 0, 1, 2,
		// 3 and 5 open their window only when a rewarded ad is ready. E.g. code 1 with an ad ready
		// opens the boost window, while code 1 without one shows only the interstitial.
		if (offer == 4 || !AdsManagerFyber.Instance.IsReadyRewarded()) {
			AdsManagerFyber.Instance.ShowInstertitialAd(reason);
		}

		if (offer == 0 && AdsManagerFyber.Instance.IsReadyRewarded()) {
			offerRecoveryWindow.Showing = true;
			offerRecoveryWindow.Context = "match" + reason;
		}

		if (offer == 1 && AdsManagerFyber.Instance.IsReadyRewarded()) {
			// Records the ad counter at which this rewarded offer appeared and saves it before the
			// window opens.
			playerDef.lastRewardedSeen = playerDef.adsCounter;
			PreferencesManager.SavePlayerDefinition();

			offerBoostSkillsWindow.Showing = true;
			offerBoostSkillsWindow.Context = "match" + reason;
		}

		if (offer == 2 && AdsManagerFyber.Instance.IsReadyRewarded()) {
			playerDef.lastEquipmentRewardedSeen = playerDef.adsCounter;
			PreferencesManager.SavePlayerDefinition();

			GLEquipment item;
			Texture2D texture;
			// Picks a random equipment item and its texture through out parameters, and the offer
			// window then shows them.
			int type = EquipmentsManager.GetRandomItem(out item, out texture);

			((OfferEquipmentWindow)offerEquipmentWindow).SetEquipment(item, texture, null);

			offerEquipmentWindow.Showing = true;
			offerEquipmentWindow.Context = "match" + reason;
		}

		if (offer == 3 && AdsManagerFyber.Instance.IsReadyRewarded()) {
			ArrayList list = Menu.Instance.Progresses;
			// Indexes Menu.Instance.Progresses by the last selected tournament, so that index must
			// be within the list, and the cast expects a MultiplayerTournamentProgress at that
			// position.
			MultiplayerTournamentProgress progress = (MultiplayerTournamentProgress) list[PreferencesManager.PlayerDefinition.lastSelectedTournament];
			((OfferResetMatchWindow)offerResetMatchWindow).SetProgress(progress, Menu.Instance.OverallProgress);
			offerResetMatchWindow.Showing = true;
			offerResetMatchWindow.Context = "match" + reason;
		}

		if (offer == 5 && AdsManagerFyber.Instance.IsReadyRewarded()) {
			offerUnlockSpecialsWindow.Showing = true;
			offerUnlockSpecialsWindow.Context = "match" + reason;
		}
	}

}
