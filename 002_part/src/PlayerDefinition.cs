/*
 * Holds one player's state as public fields: progress, currencies, equipment, skill levels,
 * colors, settings, share and ad counters, health and boosts. The constructor gives a new player
 * starting values, copies today's date into dateOld, draws a random int and takes its id from the
 * current UTC tick count.
 */
using UnityEngine;
using System;

public class PlayerDefinition {

	public string nick;

	public float ptsXP;
	public int lvl;
	public int tutorialStage; //done tutorial levels
	public int menuTutorialStage;
	public float money;
	public float moneyTotal;
	public float gold;



	/// <summary>
	/// Starts as an empty array rather than null, so its Length can be read before any equipment is
	/// added.
	/// </summary>
	public int[] equimentsIds = new int[0];
	public int hatEqupId;
	public int shortsEqupId;
	public int glowesEqupId;
	public int bootsEqupId;

	public int hitLvl;
	public int defenseLvl;
	public int specialLvl;
	public int kickLvl;

	public int specialSkillId;

	public Color fillClr = new Color(255, 255, 255);
	public Vector2 fillClrPos = new Vector2(100, 114);

	public Color outlineClr = new Color(0,0,0);
	public Vector2 outlineClrPos;

	/// <summary>
	/// Set from the local date as a culture-dependent short string, before the constructor body
	/// runs.
	/// </summary>
	public string date = DateTime.Today.Date.ToShortDateString();

	public bool hasPro = false;
	public int remainingMatches = 100;

	public string dateOld;
	public int remainingMatchesOld;

	public bool music = true;
	public bool sound = true;
	public bool vibrate = false;

	public bool signedInGPS = false;

	public bool sharedFacebook;
	public bool sharedTwitter;
	public bool sharedGooglePlus;

	public int adsCounter = 0;

	public int popupsShareCounter = 0;
	public int popupsRateCounter;

	public bool isOldInstallation = false;
	public int lastSelectedTournament = 0;
	public int lastSelectedTraining = 0;

	public int infinarioRandomInt;


	public bool decrypted = false;


	public int challengesCompleted;

	public int lastRewardedSeen = 3;

	public int health = 100;
	public long lastHealthRecovered = 0;

	public int boostAttack;
	public int boostDefense;

	public int boostRemaining;
	public int boostOfferedCounter;
	public int lastEquipmentRewardedSeen;
	public int lastRecoveryRewardedSeen;

	public Color lightClr = new Color(0,0,0);
	public Vector2 lightClrPos;

	public bool lightEnabled = false;
	public bool specialsEnabled = false;

	public long id;


	public int controls;
	public int specialControlSide = 1;

	/// <summary>
	/// Starts a new player with 20 money, 2 gold, both tutorial stages at 1 and full health of 100.
	/// </summary>
	public PlayerDefinition() {

		// Works because field initializers run first, so date already holds today's string.
		dateOld = date;
		gold = 2;
		money = 20;
		tutorialStage = 1;
		menuTutorialStage = 1;
		adsCounter = 0;
		isOldInstallation = false;
		lastSelectedTournament = 0;
		lastSelectedTraining = 0;
		// The integer overload excludes the upper bound, so this yields 0 to 4.
		infinarioRandomInt = UnityEngine.Random.Range(0, 5);
		decrypted = false;
		health = 100;
		lastHealthRecovered = 0;
		lastRewardedSeen = 3;
		lightClr = new Color(0,0,0);

		// Ticks count 100-nanosecond intervals, so the id depends on the exact creation time.
		id = DateTime.UtcNow.Ticks;
		specialControlSide = 1;

	}




}
