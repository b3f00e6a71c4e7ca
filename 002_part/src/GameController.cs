/*
 * Holds the match state that every controller shares and the local side of the effects. A subclass
 * must fill player and players before calling Start, which builds the opponents from them and sets
 * the state to LOADING. The fighters then register their objects in PlayersGameObjects, and Update
 * calls GameStarted once the state is PLAYING and every player has an object. Most match and
 * effect methods are empty here for subclasses to fill; the Unset* methods and several Set*
 * methods reach a fighter by sending a message to its registered object. The static Instance is
 * the controller whose Start ran last.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the match controllers: the players, the match state and windows, and the local halves
/// of the effects that the single-player and multiplayer controllers build on.
/// </summary>
public class GameController : Photon.MonoBehaviour {

	/// <summary>
	/// Start sets LOADING, Update starts the game only in PLAYING, and PlayingDelta switches to the
	/// report's duration in FINISHED or DISCONNECTED.
	/// </summary>
	public enum GameState {
		LOADING,
		READY,
		PLAYING,
		PAUSED,
		FINISHED,
		DISCONNECTED
	}

	/// <summary>
	/// Set in Start, not Awake, so Instance is null until a controller's Start has run.
	/// </summary>
	private static GameController instance;

	protected GLPlayer player;
	protected GLPlayer opponent;
	/// <summary>
	/// Every fighter by player id, the local one included; Start reads it, so a subclass must fill
	/// it before calling base.Start.
	/// </summary>
	protected Dictionary<int, GLPlayer> players;
	/// <summary>
	/// Every player but the local one, rebuilt in Start.
	/// </summary>
	protected Dictionary<int, GLPlayer> opponents;
	/// <summary>
	/// Start puts every player id here, the local player's too.
	/// </summary>
	protected List<int> alivePlayers;
	protected Dictionary<int, GameObject> playersGameObjects;
	protected GameObject playerGameObject;
	protected GameReport report;
	protected string levelName;
	protected GLTournament tournament;
	protected MultiplayerTournamentProgress progress;
	protected MultiplayerTournamentProgress overallProgress;
	/// <summary>
	/// The GUI reads kicksDisabled and specialsDisabled through their properties to hide the kick
	/// and special buttons.
	/// </summary>
	protected bool globalRulesActive;
	protected bool specialsDisabled;
	protected bool kicksDisabled;
	protected bool powerUpsDisabled;
	protected bool powerUpsSpecialDisabled;
	protected bool multiplayer;
	/// <summary>
	/// Screen scale taken once in Start; GUI sizes and the frame font are multiplied by it.
	/// </summary>
	protected float ratio;
	protected WonWindow wonWindow;
	protected LostWindow lostWindow;
	protected ReadyWindow readyWindow;
	protected DisconnectedWindow diconnectedWindow;
	protected SpecialSkill specialSkill;
	public int ongoingInstantiationPlayerId;
	protected GameState state;
	/// <summary>
	/// Time.time when GameStarted ran; PlayingDelta counts from it.
	/// </summary>
	protected float playingStartTime;
	protected float reward;
	protected float xpPoints;
	protected float damage;
	protected SoundsScript soundScript;
	protected Lang lang;
	protected float BoundariesHeight;
	/// <summary>
	/// The fighter that GetPlayerById returns for id 0.
	/// </summary>
	protected GLPlayer toxicPlayer;
	protected GameObject toxicPlayerObject;
	/// <summary>
	/// Seconds added every frame in Update, before ToxicStart is called.
	/// </summary>
	protected float toxicDelta;
	protected int finishedCount;
	protected bool playersLoaded;
	protected int gameVersion;
	public GameObject invisibilityEffect;
	protected Texture2D rectTexture;
	private float startTime;
	/// <summary>
	/// Makes GameStarted run only once per controller.
	/// </summary>
	private bool gameStarted = false;

	public GUIStyle frameLabelStyle;
	public Texture2D i_level;
	public Texture2D i_wins;
	public Texture2D i_looses;
	public Texture2D i_attack;
	public Texture2D i_defense;
	public Texture2D i_special;
	public Texture2D i_kick;
	public Texture2D i_coins;
	public Texture2D i_xp;

	// Subclasses read their arguments here; Awake of this class never runs.
	public virtual void Awake() {
	}

	public virtual void Start() {
		instance = this;
		ratio = ScreenHelper.GetScreenRatio();
		lang = new Lang(Resources.Load("lang", typeof(TextAsset)) as TextAsset, Application.systemLanguage.ToString());
		// Start needs scene objects named SoundsGameplay and Boundaries; GameObject.Find returns
		// null for a missing name and the component lookup then throws.
		soundScript = GameObject.Find("SoundsGameplay").GetComponent<SoundsScript>();
		BoundariesHeight = GameObject.Find("Boundaries").GetComponent<BoundaryScript>().levelSize.y;

		// The opponent, if not given, is the first other player.
		opponents = new Dictionary<int, GLPlayer>();
		alivePlayers = new List<int>();
		// Dictionary order is not fixed, so with several other players which one becomes opponent,
		// when none was set, is not fixed either.
		foreach (GLPlayer p in players.Values) {
			alivePlayers.Add(p.PlayerId);
			if (p.PlayerId != player.PlayerId) {
				opponents.Add(p.PlayerId, p);
				if (opponent == null) {
					opponent = p;
				}
			}
		}
		startTime = Time.time;

		// Loaded from Resources, these replace whatever was assigned to the public icon fields in
		// the inspector.
		i_level = (Texture2D)Resources.Load("Icons/i_levels", typeof(Texture2D));
		i_wins = (Texture2D)Resources.Load("Icons/i_wins", typeof(Texture2D));
		i_looses = (Texture2D)Resources.Load("Icons/i_looses", typeof(Texture2D));
		i_attack = (Texture2D)Resources.Load("Icons/i_attack", typeof(Texture2D));
		i_defense = (Texture2D)Resources.Load("Icons/i_defense", typeof(Texture2D));
		i_special = (Texture2D)Resources.Load("Icons/i_special", typeof(Texture2D));
		i_kick = (Texture2D)Resources.Load("Icons/i_kick", typeof(Texture2D));
		i_coins = (Texture2D)Resources.Load("Icons/i_coins", typeof(Texture2D));
		i_xp = (Texture2D)Resources.Load("Icons/i_xp", typeof(Texture2D));
		rectTexture = (Texture2D)Resources.Load("Icons/i_rect", typeof(Texture2D));
		// The frame font scales with the screen: at ratio 1.5 it is 16 × 1.5 = 24.
		frameLabelStyle = new GUIStyle();
		frameLabelStyle.alignment = TextAnchor.MiddleCenter;
		frameLabelStyle.fontSize = Mathf.RoundToInt(16 * ratio);

		// Set last, so the match stays in LOADING until something sets the state to PLAYING.
		state = GameState.LOADING;
	}

	/// <summary>
	/// Charges every player's kick, starts the game once play has begun and every fighter's object
	/// is registered, and counts seconds towards the next toxic fighter.
	/// </summary>
	public virtual void Update() {
		// Kick time grows for every player each frame, before and after the game has started.
		foreach (GLPlayer p in players.Values) {
			p.kickDeltaTime += Time.deltaTime;
		}
		// The count check waits for every fighter's object: two players with one registered object
		// keep controls disabled.
		if (!gameStarted && state == GameState.PLAYING && playersGameObjects.Count == players.Count) {
			gameStarted = true;
			GameStarted();
		}
		// ToxicStart runs every frame; the base version does nothing with toxicDelta.
		toxicDelta += Time.deltaTime;
		ToxicStart();
	}

	public virtual void OnGUI() {
		// Windows are drawn in this order, so if two show, the later one is painted over the
		// earlier.
		if (readyWindow != null && readyWindow.Showing) {
			readyWindow.drawOnGUI();
		}
		if (wonWindow != null && wonWindow.Showing) {
			wonWindow.drawOnGUI();
		}
		if (lostWindow != null && lostWindow.Showing) {
			lostWindow.drawOnGUI();
		}
		if (diconnectedWindow != null && diconnectedWindow.Showing) {
			diconnectedWindow.drawOnGUI();
		}
	}

	/// <summary>
	/// Called once from Update; it sets the clock for PlayingDelta and enables every player's
	/// controls.
	/// </summary>
	public virtual void GameStarted() {
		playingStartTime = Time.time;
		foreach (GLPlayer p in players.Values) {
			p.ControlEnabled = true;
		}
	}

	public virtual void Ready() {
	}

	public virtual void RestartGame() {
	}

	public virtual void GameFinished(int playerId) {
	}

	public virtual void CloseGame() {
	}

	protected void ShowWonWindow() {
		wonWindow.Showing = true;
	}

	protected void ShowLostWindow() {
		lostWindow.Showing = true;
	}

	/// <summary>
	/// A hit on the local player's fighter vibrates when vibrations are on.
	/// </summary>
	public virtual void IncommingHit(int playerId, Vector2 position, bool kick) {
		if (playerId == player.PlayerId && PreferencesManager.PlayerDefinition.vibrate) {
			Handheld.Vibrate();
		}
	}

	public virtual void OutgoingHit(int playerId, Vector2 position, bool kick) {
	}

	public virtual void DefenseHit(Vector2 position) {
	}

	/// <summary>
	/// playerId must be in both players and playersGameObjects, as a missing id leaves p or go null
	/// and the call throws. The fighter gets the share of life lost: Life 30 of LifeFull 100 sends
	/// 0.7.
	/// </summary>
	public virtual void UpdatePlayerLife(int playerId, float life) {
		GLPlayer p = null;
		GameObject go = null;
		players.TryGetValue(playerId, out p);
		p.Life = life;
		playersGameObjects.TryGetValue(playerId, out go);
		go.SendMessage("LifeChanged", 1 - p.Life / p.LifeFull);
	}

	/// <summary>
	/// Only the local player's combo reaches the on-screen counter; an unknown id gives null and is
	/// ignored.
	/// </summary>
	public virtual void UpdatePlayerCombo(int playerId, int combo) {
		GLPlayer p = null;
		players.TryGetValue(playerId, out p);
		if (IsPlayerOfClient(p)) {
			GUIController.Instance.ShowCombo(combo);
		}
	}

	public virtual void MakeKickClockwise(GLPlayer player) {
	}

	public virtual void MakeKickCounterClockwise(GLPlayer player) {
	}

	public virtual void FireSpecialSkill() {
	}

	public virtual void RecoverLife(GLPlayer player) {
	}

	public virtual void Recharge(GLPlayer player) {
	}

	public virtual void AttackUpgrade(GLPlayer player) {
	}

	public virtual void DefenseUpgrade(GLPlayer player) {
	}

	public virtual void KickUpgrade(GLPlayer player) {
	}

	public virtual void SetHeavy(GLPlayer player, bool others) {
	}

	/// <summary>
	/// The Unset* methods that only send a message leave the player data as it is; SendToPlayer
	/// needs the fighter's object registered.
	/// </summary>
	public virtual void UnsetHeavy(GLPlayer player) {
		SendToPlayer(player.PlayerId, "UnsetHeavy");
	}

	public virtual void SetFlexible(GLPlayer player, bool others) {
	}

	public virtual void UnsetFlexible(GLPlayer player) {
		SendToPlayer(player.PlayerId, "UnsetFlexible");
	}

	/// <summary>
	/// Others get Big, or the player gets it and every other fighter's hits grow threefold.
	/// </summary>
	public virtual void SetBig(GLPlayer player, bool others) {
		// Each fighter object's tag must parse as its player id, else int.Parse throws. With
		// others true every other fighter gets SetBig; with others false every other fighter and
		// its children get SetHitMultiplier 3 through BroadcastMessage.
		foreach (GameObject go in playersGameObjects.Values) {
			if (int.Parse(go.tag) != player.PlayerId) {
				if (others) {
					go.SendMessage("SetBig");
				} else {
					go.BroadcastMessage("SetHitMultiplier", 3f);
				}
			}
		}
		// When others is false, only the picker's own fighter is told to grow.
		if (!others) {
			SendToPlayer(player.PlayerId, "SetBig");
		}
	}

	/// <summary>
	/// Sets every other fighter's multiplier back to 1, undoing SetBig with others false.
	/// </summary>
	public virtual void UnsetBig(GLPlayer player) {
		SendToPlayer(player.PlayerId, "UnsetBig");
		foreach (GameObject go in playersGameObjects.Values) {
			if (int.Parse(go.tag) != player.PlayerId) {
				go.BroadcastMessage("SetHitMultiplier", 1f);
			}
		}
	}

	public virtual void SetSmall(GLPlayer player, bool others) {
		foreach (GameObject go in playersGameObjects.Values) {
			// Others true picks every fighter but the player; others false picks the player alone.
			// For player 2 among 1 and 2 with others false, tag 1 gives true == false, skipped;
			// tag 2 gives false == false, sent.
			if ((int.Parse(go.tag) != player.PlayerId) == others) {
				go.SendMessage("SetSmall");
			}
		}
	}

	public virtual void UnsetSmall(GLPlayer player) {
		SendToPlayer(player.PlayerId, "UnsetSmall");
	}

	public virtual void SetSwitchedControl(GLPlayer player, bool others) {
	}

	public virtual void UnsetSwitchedControl(GLPlayer player) {
		SendToPlayer(player.PlayerId, "UnsetSwitchedControl");
	}

	public virtual void SetInvisible(GLPlayer player) {
		SendToPlayer(player.PlayerId, "SetInvisible");
	}

	public virtual void UnsetInvisible(GLPlayer player) {
		SendToPlayer(player.PlayerId, "UnsetInvisible");
	}

	/// <summary>
	/// The data flag and the fighter's state are set together; UnsetUntouchable clears both.
	/// </summary>
	public virtual void SetUntouchable(GLPlayer player) {
		player.untouchable = true;
		SendToPlayer(player.PlayerId, "SetUntouchable");
	}

	public virtual void UnsetUntouchable(GLPlayer player) {
		player.untouchable = false;
		SendToPlayer(player.PlayerId, "UnsetUntouchable");
	}

	/// <summary>
	/// As with untouchable, the flag on the data is set before the fighter is told.
	/// </summary>
	public virtual void SetFireArms(GLPlayer player) {
		player.FireArms = true;
		SendToPlayer(player.PlayerId, "SetFireArms");
	}

	public virtual void UnsetFireArms(GLPlayer player) {
		player.FireArms = false;
		SendToPlayer(player.PlayerId, "UnsetFireArms");
	}

	public virtual void SetWind(GLPlayer player) {
		SendToPlayer(player.PlayerId, "SetWind");
	}

	public virtual void UnsetWind(GLPlayer player) {
		SendToPlayer(player.PlayerId, "UnsetWind");
	}

	// No level has teleports yet.
	public virtual void UseTeleport(int teleportId, int playerId) {
	}

	public virtual void EndTeleport(int teleportId, int playerId) {
	}

	public virtual GameObject FirePowerBall(GLPlayer player) {
		return null;
	}

	public virtual void DestroyPowerBall(GameObject powerBall) {
		Destroy(powerBall);
	}

	public virtual GameObject FireElectricBall(GLPlayer player) {
		return null;
	}

	// Online the electric ball is a network object.
	public virtual void DestroyElectricBall(GameObject powerBall) {
		if (multiplayer) {
			PhotonNetwork.Destroy(powerBall);
		} else {
			Destroy(powerBall);
		}
	}

	public virtual GameObject FireBolt(GLPlayer player) {
		return null;
	}

	public virtual void DestroyBolt(GameObject bolt) {
		Destroy(bolt);
	}

	public virtual GameObject FirePoison(GLPlayer player) {
		return null;
	}

	public virtual void ToxicFinished() {
	}

	public virtual void ToxicStart() {
	}

	/// <summary>
	/// The base answer is true; the skull pickup applies its damage only on a device where this
	/// returns true.
	/// </summary>
	public virtual bool IsGameServer() {
		return true;
	}

	/// <summary>
	/// Other devices call these through photonView; each forwards the matching Unset message to
	/// that player's fighter on this device.
	/// </summary>
	[PunRPC]
	public void RPCUnsetHeavy(int playerId) {
		SendToPlayer(playerId, "UnsetHeavy");
	}

	[PunRPC]
	public void RPCUnsetFlexible(int playerId) {
		SendToPlayer(playerId, "UnsetFlexible");
	}

	[PunRPC]
	public void RPCUnsetSwitchedControl(int playerId) {
		SendToPlayer(playerId, "UnsetSwitchedControl");
	}

	/// <summary>
	/// Id 0 is the toxic fighter, which is not in players; an unknown id returns null.
	/// </summary>
	public GLPlayer GetPlayerById(int playerId) {
		if (playerId == 0) {
			return toxicPlayer;
		}
		GLPlayer p = null;
		players.TryGetValue(playerId, out p);
		return p;
	}

	/// <summary>
	/// False for null, so callers may pass the result of a failed lookup.
	/// </summary>
	protected bool IsPlayerOfClient(GLPlayer p) {
		return p != null && p.PlayerId == player.PlayerId;
	}

	/// <summary>
	/// Adds the report to the progress, updates the won/lost counts and streaks and saves it.
	/// </summary>
	protected void UpdateTournamentProgress(MultiplayerTournamentProgress progress, GameReport report, GLTournament tournament) {
		// The parameters shadow the fields of the same names, so this updates whichever progress
		// it is given. The array is rebuilt one longer: 4 reports become 5, the new one last.
		List<GameReport> list = new List<GameReport>(progress.gamesReports);
		list.Add(report);
		progress.gamesReports = list.ToArray();
		progress.CountGame(report.won);
		// Saved only after the report and the counters are both updated.
		PreferencesManager.SaveMultiplayerTournamentProgress(progress);
	}

	/// <summary>
	/// A missing id leaves go null and SendMessage then throws, so every caller needs the fighter
	/// registered.
	/// </summary>
	private void SendToPlayer(int playerId, string message) {
		GameObject go = null;
		playersGameObjects.TryGetValue(playerId, out go);
		go.SendMessage(message);
	}

	public static GameController Instance {
		get { return instance; }
	}

	public GLPlayer Player {
		get { return player; }
	}

	public Dictionary<int, GLPlayer> Players {
		get { return players; }
	}

	/// <summary>
	/// Each fighter's object by player id; the fighters register themselves here.
	/// </summary>
	public Dictionary<int, GameObject> PlayersGameObjects {
		get { return playersGameObjects; }
	}

	public GLPlayer ToxicPlayer {
		get { return toxicPlayer; }
	}

	public GameObject PlayerGameObject {
		get { return playerGameObject; }
	}

	public GameReport Report {
		get { return report; }
	}

	public SpecialSkill SpecialSkill {
		get { return specialSkill; }
	}

	public bool KicksDisabled {
		get { return kicksDisabled; }
	}

	public bool SpecialsDisabled {
		get { return specialsDisabled; }
	}

	public bool PowerUpsDisabled {
		get { return powerUpsDisabled; }
	}

	public bool Multiplayer {
		get { return multiplayer; }
	}

	public float StartTime {
		get { return startTime; }
	}

	public Lang Lang {
		get { return lang; }
	}

	public GameState State {
		get { return state; }
		// The setter is public, so the state can be moved from outside the controller too.
		set { state = value; }
	}

	public float PlayingDelta {
		// Before GameStarted, playingStartTime is 0 and this is plain Time.time. Started at 12 s,
		// at 47 s it gives 35; once FINISHED or DISCONNECTED it reads report.duration, so report
		// must be set by then.
		get { return state == GameState.FINISHED || state == GameState.DISCONNECTED ? report.duration : Time.time - playingStartTime; }
	}

	public float Damage {
		get { return damage; }
	}

	public float XpPoints {
		get { return xpPoints; }
	}

	public float Reward {
		get { return reward; }
	}
}
