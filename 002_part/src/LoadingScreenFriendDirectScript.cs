/*
 * Runs the waiting screen of a direct friend match. Both sides enter one hidden Photon room by a
 * shared id, announce their fighter by RPC once the room is full, and open the fight scene when
 * every fighter is known. Awake reads the screen arguments and picks the tournament from the last
 * digit of the scene name. Start sizes fonts and requests the room itself. The Photon callbacks
 * and setup RPCs then advance state to LOADING, after which Update hands both fighters, the
 * players map and the tournament to ScreenManager.LoadLevel. OnGUI shows progress or failure and
 * always offers a cancel back to the menu.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LoadingScreenFriendDirectScript : Photon.MonoBehaviour
{
    public GUISkin Skin;
    public GUIStyle labelStyle;

    public enum LoadingState
    {
        PENDING,
        WAITING_FOR_SECOND_PLAYER,
        WAITING_FOR_INFO,
        LOADING
    }

    /// <summary>
    /// Scene to open after the handshake. Its last character must be a digit from 1 to the
    /// tournament count, because Awake and TryGetLevelId turn it into levelId. A peer's setup RPC
    /// can replace it with the sender's scene name.
    /// </summary>
    private string nextScreen;
    private bool roomJoined = false;
    private int connectedPlayers = 0;
    private const string roomName = "StreetFightingRoom";
    private RoomInfo[] roomsList;

    private GLPlayer player;
    private GLPlayer opponent;
    private GLTournament tournament;
    private MultiplayerTournamentProgress progress;
    private MultiplayerTournamentProgress overallProgress;

    /// <summary>
    /// Every fighter in the match, keyed by PlayerId. The local one is added in OnJoinedRoom and
    /// the opponent by a setup RPC. When its count equals tournament.Players the screen switches to
    /// LOADING.
    /// </summary>
    private Dictionary<int, GLPlayer> players;

    /// <summary>
    /// Passed on to the fight scene; every setup RPC that passes TryGetLevelId overwrites it with
    /// the sender's gameVersion argument.
    /// </summary>
    private int gameVersion = 20;
    private int newId;
    private bool noPlayers = false;
    private bool createdRoom;
    private bool specialSkillsEnabled;
    private bool arcadeModeEnabled;
    private float ratio;
    private Lang lang;
    private int levelId;
    public Font plainFont;

    /// <summary>
    /// Outside the callbacks only LOADING matters: Update waits for it before opening the fight
    /// scene.
    /// </summary>
    private LoadingState state = LoadingState.PENDING;
    private bool roomRequestJoined = false;
    private string roomId;
    /// <summary>
    /// Set by the Photon failure callbacks and by pausing, and never cleared here. While it is
    /// true, OnGUI shows the failure text and a cancel is reported as a connection problem.
    /// </summary>
    private bool failedConnection = false;

    public string msg = "msg";

    private void Awake()
    {
        // Argument slots are 0 created the room, 1 room id, 2 arcade mode, 3 special skills and 4
        // next scene. The unboxing casts to bool throw if a slot is null or holds another type.
        createdRoom = (bool)ScreenManager.Args[0];
        roomId = (string)ScreenManager.Args[1];
        nextScreen = (string)ScreenManager.Args[4];
        overallProgress = PreferencesManager.LoadMultiplayerOverallTournamentProgress();
        players = new Dictionary<int, GLPlayer>();
        specialSkillsEnabled = (bool)ScreenManager.Args[3];
        arcadeModeEnabled = (bool)ScreenManager.Args[2];
        // The tournament comes from the last character of the scene name: a name ending in "3"
        // gives levelId 3 and AvailableTournaments()[2]. A non-digit last character makes
        // int.Parse throw here, with no checked path like the one in TryGetLevelId.
        levelId = int.Parse(nextScreen.Substring(nextScreen.Length - 1, 1));
        tournament = TournamentsManager.AvailableTournaments()[levelId - 1];
    }

    // Use this for initialization
    void Start()
    {
        lang = new Lang(Resources.Load("lang", typeof(TextAsset)) as TextAsset, Application.systemLanguage.ToString());
        this.ratio = ScreenHelper.GetScreenRatio();
        labelStyle.fontSize = Mathf.RoundToInt(16 * this.ratio);
        Skin.label.fontSize = Mathf.RoundToInt(18 * this.ratio);
        if (lang.Language == "Russian")
        {
            Skin.font = plainFont;
            labelStyle.font = plainFont;
        }
        players.Clear();
        Screen.sleepTimeout = (int)SleepTimeout.NeverSleep;
        // This local 0.80 hides the field only inside Start. It overrides the label size set
        // above, so labels end at 16 × screen ratio × 0.8; for a screen ratio of 1 that is 12.8,
        // rounded to 13.
        float ratio = 0.80f;
        Skin.label.fontSize = Mathf.RoundToInt(16 * ScreenHelper.GetScreenRatio() * ratio);
        Skin.button.fontSize = Mathf.RoundToInt(20 * ScreenHelper.GetScreenRatio() * ratio);
        InfinarioController.Instance.ReportStartedDirectFriend();
        // Called directly, so the room request goes out as soon as the screen starts instead of
        // after a lobby callback.
        OnJoinedLobby();
    }

    // Update is called once per frame
    void Update()
    {
        // The fight scene is opened only when its stream progress is exactly 1. Until then this
        // check repeats every frame while state stays LOADING.
        if (state == LoadingState.LOADING && Application.GetStreamProgressForLevel(nextScreen) == 1f)
        {
            ScreenManager.LoadLevel(nextScreen, 3, true, true, player, opponent, players, nextScreen, tournament, gameVersion, true);
        }
    }

    public void OnGUI()
    {
        GUI.skin = Skin;
        GUI.color = new Color(1f, 1f, 1f, 1f);
        // A 300×200 box scaled by ratio and centred. For ratio 1 on a 1280×720 screen it spans
        // from (490, 260) to (790, 460).
        GUILayout.BeginArea(new Rect(Screen.width / 2 - 150 * ratio, Screen.height / 2 - 100 * ratio, 300 * ratio, 200 * ratio));
        string label = lang.GetString("loading");
        // On failure the message is drawn in the box in yellow and the shared loading text is
        // hidden. Otherwise the text goes to GUIControllerLoading with "..." appended and the box
        // label is blanked, and the room's creator sees room_created instead of loading.
        if (failedConnection)
        {
            GUI.color = new Color(.93f, 1f, 0f, 1f);
            label = lang.GetString("connection_failed");
            GUIControllerLoading.Instance.HideLoadingText();
        }
        else
        {
            if (createdRoom)
            {
                label = lang.GetString("room_created");
            }
            else
            {
                label = lang.GetString("loading");
            }
            GUIControllerLoading.Instance.ShowLoadingText(label + "...");
            label = string.Empty;
        }
        GUILayout.Label(label, GUILayout.Width(260 * ratio), GUILayout.Height(67 * ratio));
        GUI.color = new Color(1f, 1f, 1f, 1f);
        GUILayout.Space(10 * ratio);
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        // Cancel is always drawn. It disconnects, reports whether the player left after a failed
        // connection or by choice, and returns to the menu.
        if (GUILayout.Button(lang.GetString("cancel"), GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
        {
            PhotonNetwork.Disconnect();
            if (failedConnection)
            {
                InfinarioController.Instance.ReportCanceledOnlineGame("connection");
            } else
            {
                InfinarioController.Instance.ReportCanceledOnlineGame("user");
            }
            
            ScreenManager.LoadLevel("Menu", 1);
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.Space(10 * ratio);
        GUILayout.Label(string.Empty, GUILayout.Width(260 * ratio), GUILayout.Height(67 * ratio));

        

        GUILayout.EndArea();
        Debug.Log(state);
    }

    void OnJoinedLobby()
    {
        Debug.Log("LOBBY JOINED");
        // Both branches call JoinOrCreateRoom with the same hidden, open room capped at
        // tournament.Players. Whichever side arrives first creates the room and the other joins
        // it; only the creator side records newId.
        if (createdRoom)
        {
            byte maxPlayers = (byte)tournament.Players;
            RoomOptions roomOptions = new RoomOptions() { isVisible = false, isOpen = true, maxPlayers = maxPlayers };
            PhotonNetwork.JoinOrCreateRoom(roomId, roomOptions, TypedLobby.Default);
            newId = 1;
        }
        else
        {
            RoomOptions roomOptions = new RoomOptions() { isVisible = false, isOpen = true, maxPlayers = (byte)tournament.Players };
            PhotonNetwork.JoinOrCreateRoom(roomId, roomOptions, TypedLobby.Default);
        }
    }

    void OnJoinedRoom()
    {
        Debug.Log("ROOM JOINED");
        roomJoined = true;
        PlayerDefinition def = PreferencesManager.PlayerDefinition;
        // PlayerId is the room's player count when this client enters, so the first to arrive gets
        // 1 and the second gets 2. Attack and defence include the stored boosts, and kickLvl fills
        // the speed slot.
        player = new GLPlayer(PhotonNetwork.playerList.Length, def.hitLvl + def.boostAttack, def.defenseLvl + def.boostDefense, def.kickLvl, def.specialLvl, def.fillClr, def.outlineClr, def.specialSkillId, def.hatEqupId, def.shortsEqupId, def.glowesEqupId, def.bootsEqupId, def.nick, def.lvl, overallProgress.gamesWon, overallProgress.gamesLost, 1f, def.lightClr);
        players.Add(player.PlayerId, player);
        state = LoadingScreenFriendDirectScript.LoadingState.WAITING_FOR_SECOND_PLAYER;
        // The state was just set, so this only tests whether the room was already full on entry,
        // that is, whether this client arrived last. It then sends its fighter with level
        // "response", which tells the receiver to keep its own scene.
        if (state == LoadingState.WAITING_FOR_SECOND_PLAYER && PhotonNetwork.playerList.Length == tournament.Players)
        {
            state = LoadingState.WAITING_FOR_INFO;
            Vector3 fillColor = new Vector3(player.ColorFill.r, player.ColorFill.g, player.ColorFill.b);
            Vector3 outlineColor = new Vector3(player.ColorOutline.r, player.ColorOutline.g, player.ColorOutline.b);
            Vector3 lightColor = new Vector3(player.ColorLight.r, player.ColorLight.g, player.ColorLight.b);
            photonView.RPC("SetupFriendFight", PhotonTargets.Others, "response", player.PlayerId, player.HitLvl, player.DefenseLvl, player.SpeedLvl, player.SpecialLvl, fillColor, outlineColor, player.SpecialSkillId, player.hatId, player.shortsId, player.glovesId, player.bootsId, player.Name, player.Level, overallProgress.gamesWon, overallProgress.gamesLost, 23, 1f, 0, 0, 0, lightColor);
        }
    }

    void OnPhotonPlayerConnected()
    {
        // The client already in the room sends its fighter when the room fills. It passes its own
        // nextScreen, so the newcomer adopts that scene. Moving to WAITING_FOR_INFO keeps later
        // joins from sending again.
        if (state == LoadingState.WAITING_FOR_SECOND_PLAYER && PhotonNetwork.playerList.Length == tournament.Players)
        {
            state = LoadingState.WAITING_FOR_INFO;
            Vector3 fillColor = new Vector3(player.ColorFill.r, player.ColorFill.g, player.ColorFill.b);
            Vector3 outlineColor = new Vector3(player.ColorOutline.r, player.ColorOutline.g, player.ColorOutline.b);
            Vector3 lightColor = new Vector3(player.ColorLight.r, player.ColorLight.g, player.ColorLight.b);
            photonView.RPC("SetupFriendFight", PhotonTargets.Others, nextScreen, player.PlayerId, player.HitLvl, player.DefenseLvl, player.SpeedLvl, player.SpecialLvl, fillColor, outlineColor, player.SpecialSkillId, player.hatId, player.shortsId, player.glovesId, player.bootsId, player.Name, player.Level, overallProgress.gamesWon, overallProgress.gamesLost, 23, 1f, 0, 0, 0, lightColor);
        }
    }

    void OnFailedToConnectToPhoton()
    {
        failedConnection = true;
    }

    void OnConnectionFail()
    {
        failedConnection = true;
    }

    [PunRPC]
    void SetupFriendFight(string level, int playerId, int hitLvl, int defenseLvl, int speedLvl, int specialLvl, Vector3 fillClr, Vector3 outlineClr, int specialSkillId,
        int hatEqupId, int shortsEqupId, int glovesEqupId, int bootsEqupId, string name, int lvl, int wons, int looses, int gameVersion, float health, int arg1, int arg2, int arg3, Vector3 lightClr)
    {
        // "response" keeps the local scene, and any other value, null included, replaces it.
        // TryGetLevelId then drops the whole call for a null, empty, unloadable or out-of-range
        // name, leaving all state unchanged.
        string screen = nextScreen;
        if (level == null || !level.Equals("response"))
        {
            screen = level;
        }
        int receivedLevelId;
        if (!TryGetLevelId(screen, out receivedLevelId))
            return;
        nextScreen = screen;
        this.gameVersion = gameVersion;
        levelId = receivedLevelId;
        tournament = TournamentsManager.AvailableTournaments()[levelId - 1];
        // If the opponent's PlayerId is already a key, Dictionary.Add throws and the empty catch
        // swallows it, so a repeated call adds nobody. A throwing GLPlayer constructor is ignored
        // the same way.
        try
        {
            opponent = new GLPlayer(playerId, hitLvl, defenseLvl, speedLvl, specialLvl, new Color(fillClr.x, fillClr.y, fillClr.z), new Color(outlineClr.x, outlineClr.y, outlineClr.z), specialSkillId, hatEqupId, shortsEqupId, glovesEqupId, bootsEqupId, name, lvl, wons, looses, 1f, new Color(lightClr.x, lightClr.y, lightClr.z));
            players.Add(opponent.PlayerId, opponent);
        }
        catch
        {
        }
        // tournament was reassigned above, so the count compared is the player count of the
        // received level. For example, 2 known fighters of 2 starts loading.
        if (players.Count == tournament.Players)
        {
            state = LoadingState.LOADING;
        }
    }

    [PunRPC]
    void SetupFight(string level, int playerId, int hitLvl, int defenseLvl, int speedLvl, int specialLvl, Vector3 fillClr, Vector3 outlineClr, int specialSkillId,
        int hatEqupId, int shortsEqupId, int glovesEqupId, int bootsEqupId, string name, int lvl, int wons, int looses, int gameVersion, int health, int arg1, int arg2, int arg3, Vector3 lightClr)
    {
        // Unlike SetupFriendFight, there is no "response" case: the level is validated exactly as
        // received.
        int receivedLevelId;
        if (!TryGetLevelId(level, out receivedLevelId))
            return;
        nextScreen = level;
        this.gameVersion = gameVersion;
        levelId = receivedLevelId;
        tournament = TournamentsManager.AvailableTournaments()[levelId - 1];
        // Once every player is known, later SetupFight calls can still change the level, version
        // and tournament, but they add no one.
        if (players.Count == tournament.Players)
            return;
        try
        {
            opponent = new GLPlayer(playerId, hitLvl, defenseLvl, speedLvl, specialLvl, new Color(fillClr.x, fillClr.y, fillClr.z), new Color(outlineClr.x, outlineClr.y, outlineClr.z), specialSkillId, hatEqupId, shortsEqupId, glovesEqupId, bootsEqupId, name, lvl, wons, looses, 1f, new Color(lightClr.x, lightClr.y, lightClr.z));
            players.Add(opponent.PlayerId, opponent);
        }
        catch
        {
        }
        if (players.Count == tournament.Players)
        {
            state = LoadingState.LOADING;
        }
    }

    /// <summary>
    /// Returns true only for a non-empty, loadable scene name whose last character is a digit from
    /// 1 to the number of available tournaments. On false, id is 0 or the parsed digit; for
    /// example, a name ending in "0" parses but fails the range check.
    /// </summary>
    private static bool TryGetLevelId(string level, out int id)
    {
        id = 0;
        if (string.IsNullOrEmpty(level) || !Application.CanStreamedLevelBeLoaded(level))
            return false;
        if (!int.TryParse(level.Substring(level.Length - 1, 1), out id))
            return false;
        return id >= 1 && id <= Enumerable.Count(TournamentsManager.AvailableTournaments());
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {

    }

    [PunRPC]
    public void RPCReady()
    {

    }

    public void OnApplicationPause(bool pauseStatus)
    {
        // Pausing counts as a failed connection: the client leaves Photon and goes straight to the
        // menu without reporting a cancel.
        if (pauseStatus)
        {
            failedConnection = true;
            PhotonNetwork.Disconnect();
            ScreenManager.LoadLevel("Menu");
        }
    }
}
