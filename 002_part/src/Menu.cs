/*
 * Runs the main menu: it loads tournament progress, picks the first screen from the scene
 * arguments, checks the daily match allowance, and starts the ad, sign-in, store and launcher
 * objects. After startup, Update and OnGUI hand each frame to the static current screen, and OnGUI
 * rescales the skin and styles every pass. The daily allowance is reset from the device clock,
 * then checked again against a remote time reply that can restore the older values. Several
 * managers read the single instance through Instance and its progress properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Menu : MonoBehaviour
{
	/// <summary>
	/// Static, so the current screen is shared by every caller; Start always assigns it before the
	/// first Update or OnGUI uses it.
	/// </summary>
	public static MenuScreen screen = null;
	
	public GUISkin Skin;
    public static Menu instance;
    
	public GUIStyle tournamentButtonStyle;
    public GUIStyle trainingButtonStyle;
	public GUIStyle yellowButtonStyle;
	public GUIStyle blueButtonStyle;
	public GUIStyle greenButtonStyle;
	public GUIStyle friendButtonStyle;
	public GUIStyle greyButtonStyle;
	public GUIStyle wrappedButtonStyle;
	
	public GUIStyle frameStyle;
	public GUIStyle emptyStyle;
	public GUIStyle emptyStyleCenter;
	public GUIStyle frameWhiteStyle;
	public GUIStyle equipmentButtonStyle;
	public GUIStyle selectionGridStyle;
	public GUIStyle windowLabelStyle;
	public GUIStyle windowBackgroundStyle;
    public GUIStyle specialAbilityStyle;
    public GUIStyle equipmentBuyButtonStyle;
	
    private Lang lang;
	private bool launched = true;
	
    public Font plainFont;
    /// <summary>
    /// Extra factor applied to font sizes only. Paddings and scrollbar sizes are scaled by the
    /// screen ratio alone.
    /// </summary>
    private float fontRatio = 0.8f;
	
	private MultiplayerTournamentProgress overallProgress;
	private List<GLTournament> tournaments = new List<GLTournament>();
	
	/// <summary>
	/// Holds one MultiplayerTournamentProgress per entry of tournaments, in the same order, so an
	/// index in one list matches the other.
	/// </summary>
	ArrayList progresses = new ArrayList();
	
	/// <summary>
	/// Static, so it keeps its value across scene loads and marks that the one-time store and
	/// launcher setup has already been done.
	/// </summary>
	public static bool initialized = false;
	/// <summary>
	/// Shared with the GetTime coroutine, which reads the reply from this field after it completes.
	/// </summary>
	private WWW www;
	private DateTime dateTime;
	
    void Awake()
    {
		// Reads the configuration and saves it again during Awake, which runs before Start.
		Conf configuration = PreferencesManager.Conf;
		configuration.ToString();
		
   		PreferencesManager.SaveConfiguration();
    }
	
	void Start() {
		
		
        instance = this;
        lang = new Lang((TextAsset)Resources.Load("lang", typeof(TextAsset)), Application.systemLanguage.ToString());
        overallProgress = PreferencesManager.LoadMultiplayerOverallTournamentProgress();
		tournaments = TournamentsManager.AvailableTournaments();
		
		MultiplayerTournamentProgress previousProgress = null;
		int count = 0;
		
		// The first tournament is always unlocked, and each later one unlocks only if the previous
		// one has been completed at least once. For example, if tournament one is completed once
		// and tournament two never, tournaments one and two unlock and three stays locked.
		foreach (GLTournament glTournament in tournaments) {
			MultiplayerTournamentProgress progress = null;
			progress = PreferencesManager.LoadMultiplayerTournamentProgress(glTournament.TournamentId);
			progresses.Add(progress);
			count++;
            if (count == 1 || (previousProgress != null && previousProgress.tournamentCompletedTimes > 0))
            {
                glTournament.Unlocked = true;
            }
			previousProgress = progress;
		}
		
		// The first scene argument chooses the opening screen: 2, 3, 6 or 7 open training, 4 or 5
		// open tournament progress, 10 or 11 open challenges, and anything else, or no arguments,
		// opens the main menu. MainMenuScreen is always the root, and each deeper screen is
		// chained to the screen it follows.
		if (ScreenManager.Args != null && ((int) ScreenManager.Args[0] == 2 || (int) ScreenManager.Args[0] == 3 || (int) ScreenManager.Args[0] == 6 || (int) ScreenManager.Args[0] == 7))
		{
			screen = new MainMenuScreen();
			TrainingScreen2 ts = new TrainingScreen2();
   		 	screen.NextScreen(ts, screen);
		}
		else
		if (ScreenManager.Args != null && ((int) ScreenManager.Args[0] == 4 || (int) ScreenManager.Args[0] == 5))
		{
			screen = new MainMenuScreen();
			TournamentSelectionScreen tournamentSelectionScreen = new TournamentSelectionScreen(false);
			screen.NextScreen(tournamentSelectionScreen, screen);
			
			TournamentProgressScreen tournamentProgressScreen = new TournamentProgressScreen();
   		 	tournamentSelectionScreen.NextScreen(tournamentProgressScreen, tournamentSelectionScreen);
		}
		else
		if (ScreenManager.Args != null && ((int) ScreenManager.Args[0] == 10 || (int) ScreenManager.Args[0] == 11))
		{
			screen = new MainMenuScreen();
			ChallengesScreen2 challengesScreen = new ChallengesScreen2();
   		 	screen.NextScreen(challengesScreen, screen);
		}
		else
		{
	        screen = new MainMenuScreen();
		}
		
		// Must run after screen is assigned, because the daily reward path calls
		// screen.ShowDailyRewardWindow.
		checkMatchesRemaining();
		checkMatchesRemainingOnline();
        
		// A Launcher object already in the scene means this setup ran earlier, so the store setup
		// and the Launcher creation below are skipped.
		initialized = (GameObject.Find("Launcher") != null );
		
		
		// Creates the ad object only if none exists, so it is not duplicated when the menu loads
		// again.
		if (GameObject.Find("FyberAds") == null) {
			UnityEngine.Object resource = Instantiate(Resources.Load("FyberAds", typeof(GameObject)), new Vector3(0, 0, 0), new Quaternion());
			resource.name = "FyberAds";	
		}
	    
	    if (AdsManagerFyber.Instance != null) {
			AdsManagerFyber.Instance.HideBanner();
			AdsManagerFyber.Instance.PreloadAds();
		}
	    
	    
	    
	    FriendConnectionManager.Instance.Initialize();
	    
	    // Sign-in is tried only for players already marked as signed in. A failed attempt leaves
	    // the stored flag unchanged.
	    if (PreferencesManager.PlayerDefinition.signedInGPS) {
	    	 Debug.Log("LOGIN "+PreferencesManager.PlayerDefinition.adsCounter+" "+PreferencesManager.PlayerDefinition.signedInGPS);
		    	Social.localUser.Authenticate((bool success) => {
	       			if (success) {
	       				PreferencesManager.PlayerDefinition.signedInGPS = true;
	       				PreferencesManager.SavePlayerDefinition();
	       			}
				});
	    }
	    
	    PlayerDefinition playerDefinition = PreferencesManager.PlayerDefinition;
	    if (!initialized){
	    	Soomla.Store.SoomlaStore.Initialize(new InAppAssests());	
	    }
	    
	    PlayerDefinition playerDefinition2 = PreferencesManager.PlayerDefinition;
	    
	    PreferencesManager.SavePlayerDefinition();
	    
	    Screen.sleepTimeout = SleepTimeout.NeverSleep;
	    
	    InfinarioController.Instance.Initialize();
	    
	    if (!initialized) {
	    	UnityEngine.Object resource = Instantiate(Resources.Load("Launcher", typeof(GameObject)), new Vector3(0, 0, 0), new Quaternion());
			resource.name = "Launcher";    	
	    }
	    // Set after the Launcher is created, so later Start calls in the same run take the skip
	    // path.
	    initialized = true;

	}
	
	void Update() {
		
		// Lets the current screen carry out any pending screen change once per frame.
		screen.ChangeScreen();
	}
	
	void OnGUI() {
		GUI.skin = this.Skin;
		// Screens shorter than 480 pixels are scaled by ScreenHelper before sizes are computed.
		if (Screen.height < 480)
		{
			ScreenHelper.ScaleScreen();
		}
		// Font size is base × screen ratio × 0.8; with a ratio of 1.5, a base of 20 gives 24 and a
		// base of 16 gives about 19.
		this.Skin.label.fontSize = Mathf.RoundToInt(16.0f * ScreenHelper.GetScreenRatio() * fontRatio);
        this.Skin.textField.fontSize = Mathf.RoundToInt(20.0f * ScreenHelper.GetScreenRatio() * fontRatio);
	    this.Skin.button.fontSize = Mathf.RoundToInt(20.0f * ScreenHelper.GetScreenRatio() * fontRatio);
	    this.Skin.window.fontSize = Mathf.RoundToInt(20.0f * ScreenHelper.GetScreenRatio() * fontRatio);
	    this.emptyStyle.fontSize = Mathf.RoundToInt(16.0f * ScreenHelper.GetScreenRatio() * fontRatio);
	    this.emptyStyleCenter.fontSize = Mathf.RoundToInt(16.0f * ScreenHelper.GetScreenRatio() * fontRatio);
	    this.frameStyle.fontSize = Mathf.RoundToInt(16.0f * ScreenHelper.GetScreenRatio() * fontRatio);
	    this.greyButtonStyle.fontSize = Mathf.RoundToInt(16.0f * ScreenHelper.GetScreenRatio() * fontRatio);
	    this.yellowButtonStyle.fontSize = Mathf.RoundToInt(20.0f * ScreenHelper.GetScreenRatio() * fontRatio);
	    this.blueButtonStyle.fontSize = Mathf.RoundToInt(20.0f * ScreenHelper.GetScreenRatio() * fontRatio);
	    this.greenButtonStyle.fontSize = Mathf.RoundToInt(20.0f * ScreenHelper.GetScreenRatio() * fontRatio);
	    this.frameWhiteStyle.fontSize = Mathf.RoundToInt(16.0f * ScreenHelper.GetScreenRatio() * fontRatio);
	    this.windowLabelStyle.fontSize = Mathf.RoundToInt(16.0f * ScreenHelper.GetScreenRatio() * fontRatio);
	    this.tournamentButtonStyle.fontSize = Mathf.RoundToInt(24.0f * ScreenHelper.GetScreenRatio() * fontRatio);
       	this.trainingButtonStyle.fontSize = Mathf.RoundToInt(20.0f * ScreenHelper.GetScreenRatio() * fontRatio);
	    this.friendButtonStyle.fontSize = Mathf.RoundToInt(24.0f * ScreenHelper.GetScreenRatio() * fontRatio);
        this.specialAbilityStyle.fontSize = Mathf.RoundToInt(16.0f * ScreenHelper.GetScreenRatio() * fontRatio);
        this.Skin.toggle.fontSize = Mathf.RoundToInt(20.0f * ScreenHelper.GetScreenRatio() * fontRatio);
	    this.selectionGridStyle.fontSize = Mathf.RoundToInt(16.0f * ScreenHelper.GetScreenRatio() * fontRatio);
		this.selectionGridStyle.wordWrap = true;
		this.wrappedButtonStyle.fontSize = Mathf.RoundToInt(20.0f * ScreenHelper.GetScreenRatio() * fontRatio);
	    this.equipmentBuyButtonStyle.fontSize = Mathf.RoundToInt(16.0f * ScreenHelper.GetScreenRatio() * fontRatio);
		
		// Paddings skip fontRatio, so a base of 16 with a ratio of 1.5 gives 24 pixels.
		this.frameStyle.padding.top = Mathf.RoundToInt(16.0f * ScreenHelper.GetScreenRatio());
		this.frameStyle.padding.bottom = Mathf.RoundToInt(16.0f * ScreenHelper.GetScreenRatio());
		this.emptyStyle.padding.top = Mathf.RoundToInt(16.0f * ScreenHelper.GetScreenRatio());
		this.emptyStyle.padding.bottom = Mathf.RoundToInt(16.0f * ScreenHelper.GetScreenRatio());
		this.emptyStyleCenter.padding.top = Mathf.RoundToInt(16.0f * ScreenHelper.GetScreenRatio());
		this.emptyStyleCenter.padding.bottom = Mathf.RoundToInt(16.0f * ScreenHelper.GetScreenRatio());
		this.Skin.button.padding.top = Mathf.RoundToInt(16.0f * ScreenHelper.GetScreenRatio());
		this.Skin.button.padding.bottom = Mathf.RoundToInt(16.0f * ScreenHelper.GetScreenRatio());
		this.frameWhiteStyle.padding.top = Mathf.RoundToInt(16.0f * ScreenHelper.GetScreenRatio());
		this.frameWhiteStyle.padding.bottom = Mathf.RoundToInt(16.0f * ScreenHelper.GetScreenRatio());
	    this.equipmentBuyButtonStyle.padding.top = Mathf.RoundToInt(11.0f * ScreenHelper.GetScreenRatio());
		this.equipmentBuyButtonStyle.padding.bottom = Mathf.RoundToInt(11.0f * ScreenHelper.GetScreenRatio());
		this.yellowButtonStyle.padding.top = Mathf.RoundToInt(16.0f * ScreenHelper.GetScreenRatio());
		this.yellowButtonStyle.padding.bottom = Mathf.RoundToInt(16.0f * ScreenHelper.GetScreenRatio());
		this.blueButtonStyle.padding.top = Mathf.RoundToInt(10.0f * ScreenHelper.GetScreenRatio());
		this.blueButtonStyle.padding.bottom = Mathf.RoundToInt(10.0f * ScreenHelper.GetScreenRatio());
		this.greenButtonStyle.padding.top = Mathf.RoundToInt(16.0f * ScreenHelper.GetScreenRatio());
		this.greenButtonStyle.padding.bottom = Mathf.RoundToInt(16.0f * ScreenHelper.GetScreenRatio());
		this.trainingButtonStyle.padding.top = Mathf.RoundToInt(16.0f * ScreenHelper.GetScreenRatio());
		this.trainingButtonStyle.padding.bottom = Mathf.RoundToInt(16.0f * ScreenHelper.GetScreenRatio());
		
		this.Skin.verticalScrollbar.fixedWidth = 47.0f * ScreenHelper.GetScreenRatio();
		this.Skin.verticalScrollbarThumb.fixedWidth = 47.0f * ScreenHelper.GetScreenRatio();
		this.Skin.verticalScrollbarThumb.fixedHeight = 47.0f * ScreenHelper.GetScreenRatio();
	    	
	    // Russian text switches the skin and most styles to plainFont. This is repeated on every
	    // GUI pass and is never switched back here.
	    if (lang.Language.Equals("Russian")) {
			
			this.Skin.font = this.plainFont;
			this.emptyStyle.font = this.plainFont;
	    	this.frameStyle.font = this.plainFont;
		    this.greyButtonStyle.font = this.plainFont;
		    this.yellowButtonStyle.font = this.plainFont;
		    this.blueButtonStyle.font = this.plainFont;
		    this.greenButtonStyle.font = this.plainFont;
		    this.frameWhiteStyle.font = this.plainFont;
		    this.windowLabelStyle.font = this.plainFont;
		    this.tournamentButtonStyle.font = this.plainFont;
	       	this.trainingButtonStyle.font = this.plainFont;
		    this.friendButtonStyle.font = this.plainFont;
	        this.specialAbilityStyle.font = this.plainFont;
	        this.Skin.toggle.font = this.plainFont;
		    this.selectionGridStyle.font = this.plainFont;
		    this.equipmentBuyButtonStyle.font = this.plainFont;
	    }
	
		float screenRatio = ScreenHelper.GetScreenRatio();
	    // RectOffset takes left, right, top and bottom, so only the bottom padding is larger, at
	    // 24 × ratio.
	    this.tournamentButtonStyle.padding = new RectOffset(Mathf.RoundToInt(16.0f * screenRatio),
	    													Mathf.RoundToInt(16.0f * screenRatio),
	    													Mathf.RoundToInt(16.0f * screenRatio),
	    													Mathf.RoundToInt(24.0f * screenRatio));
		
		this.friendButtonStyle.padding = new RectOffset(Mathf.RoundToInt(16.0f * screenRatio),
	    													Mathf.RoundToInt(16.0f * screenRatio),
	    													Mathf.RoundToInt(16.0f * screenRatio),
	    													Mathf.RoundToInt(16.0f * screenRatio));
	    
	    
		
		// Draws the current screen after all styles have been resized for this pass.
		screen.DrawGUI();
	}
	
	public static Menu Instance
	{
		// Null until Start has run on a Menu.
		get { return instance; }
	}
	
	/// <summary>
	/// Applies only to players without hasPro. When the stored date string differs from today's
	/// short date string, the match count is reset to 100 and the date updated. If adsCounter is
	/// positive, money also grows by lvl × 5 + 20, for example 35 at level 3. Dates are compared as
	/// short date strings.
	/// </summary>
	public void checkMatchesRemaining() {
    	PlayerDefinition playerDefinition = PreferencesManager.PlayerDefinition;
        DateTime now = DateTime.Now;
        
        if (!playerDefinition.hasPro) {
	        if (!playerDefinition.date.Equals(now.Date.ToShortDateString())) {
	        	playerDefinition.remainingMatches= 100;
	        	playerDefinition.date = DateTime.Today.Date.ToShortDateString();
	        	
	        	if (playerDefinition.adsCounter>0) {
		        	playerDefinition.money +=(playerDefinition.lvl*5 + 20);
		        	screen.ShowDailyRewardWindow();
	        	}
	        }
	    }
	   
	    // Saves on every call, whether or not anything changed.
	    PreferencesManager.SavePlayerDefinition();
	    
	    Debug.Log("MATCHES "+now.ToShortDateString()+" "+now.ToShortTimeString());
	    
	    DateTime tomorrow = now.AddDays(1);
	    
	    // Schedules notification 1 for exactly one day from now.
	    MultiplatformNotificationManager.Notification(1, lang.GetString("notification_title"), lang.GetString("notification_desc"), tomorrow);
	}
	
	public void checkMatchesRemainingOnline() {
    	PlayerDefinition playerDefinition = PreferencesManager.PlayerDefinition;
		if (playerDefinition.hasPro) {
			return;
		}    	
		
    	// Players without hasPro get a second check against a remote time reply. Calling this
    	// again replaces www before the earlier coroutine reads it.
    	string url = "http://clockservice.example/time.php";
	   	www =  new WWW(url);
    	StartCoroutine(GetTime());
	}
	
	/// <summary>
	/// The server text is parsed as whole seconds since the Unix epoch and read as a local date;
	/// for example, 0 becomes 1 Jan 1970 UTC in local time. A body that is not a number makes
	/// long.Parse throw inside the coroutine, and then nothing is saved.
	/// </summary>
	private IEnumerator GetTime() {
	    yield return www;
	    
	    
	    PlayerDefinition playerDefinition = PreferencesManager.PlayerDefinition;
	    
	    Debug.Log(long.Parse(www.text) * 1000L);
	    this.dateTime = DateTimeOffset.FromUnixTimeSeconds(long.Parse(www.text)).LocalDateTime;
        
        
        // This runs after checkMatchesRemaining may already have set the date to the device's
        // today. If the server's date differs from the stored date, the count and date are
        // restored from remainingMatchesOld and dateOld, which undoes a reset made from the device
        // clock alone.
        if (!playerDefinition.date.Equals(this.dateTime.Date.ToShortDateString())) {
	        playerDefinition.remainingMatches = playerDefinition.remainingMatchesOld;
	        playerDefinition.date = playerDefinition.dateOld;
	        
	        Debug.Log("MATCHES2 "+this.dateTime.ToShortDateString()+" "+this.dateTime.ToShortTimeString());
           
        }
	    
	    
	    
	    PreferencesManager.SavePlayerDefinition();
	}
	
	public bool Launched
	{
	    get { return launched; }
	    // Starts as true.
	    set { this.launched = value; }
	}
	
	public Lang Lang
	{
		get { return lang;}
        set {this.lang = value; }
	}   
    
	public List<GLTournament> Tournaments
	{
		get { return tournaments; }
	}
	
	public MultiplayerTournamentProgress OverallProgress 
	{ 
		get { return overallProgress; }
	}
	
	/// <summary>
	/// An untyped list; callers must cast each item to MultiplayerTournamentProgress.
	/// </summary>
	public ArrayList Progresses
	{
		get { return progresses; }
	}
	
	public void OnDisable() {
		
	}
	
	public void ShowEarnWindow() {
		// Forwards to the current screen, so this needs screen to be set first.
		screen.ShowEarnWidow();
	}
	
	protected void SetFighterLife() {
		// Requires an object named pgo in the scene, because the result of Find is used without a
		// null check.
		GameObject pgo = GameObject.Find("pgo");
		
		// Sends the fraction of health lost, for example 0.25 at a health of 75.
		pgo.SendMessage("LifeChanged", 1.0f - PreferencesManager.PlayerDefinition.health / 100.0f);
		
	}
	
	public IEnumerator CallScript(WWW www){
		// Only waits for the request to finish and does nothing with the result.
		yield return www;
	}	
	

	public void OnApplicationPause(bool pauseStatus) {
		// When the app resumes, the player data is reloaded from storage and the current screen is
		// refreshed if one exists.
		if (!pauseStatus) {
			PreferencesManager.ReloadPlayerDefinition();
			
			if (screen != null) {
				screen.Refresh();
			}
		}
   }
   
}
