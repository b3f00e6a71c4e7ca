/*
 * Runs the waiting screen of an invitation-based friend match. The creator makes a hidden Photon
 * room with a fresh id, and the invitee joins it once FriendConnectionManager supplies that id.
 * Each client that enters the room pushes the room id, region, level and mode settings through the
 * manager, then the two sides exchange fighters by RPC. When every fighter is known, Update
 * streams in the fight scene and opens it through ScreenManager.LoadLevel. Failure can come from
 * Photon callbacks, the manager's ConnectionFailed flag, pausing or 30 seconds on the screen, and
 * OnGUI then offers only a way back to the menu.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LoadingScreenFriendScript : Photon.MonoBehaviour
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
    /// Fighters keyed by PlayerId: the local one from OnJoinedRoom and the opponent from a setup
    /// RPC. Loading starts when the count reaches tournament.Players.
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
    /// Only LOADING is read outside the callbacks, by Update, before it opens the fight scene.
    /// </summary>
    private LoadingState state = LoadingState.PENDING;
    /// <summary>
    /// Latches after the invitee step in Update and is never reset on this screen.
    /// </summary>
    private bool roomRequestJoined = false;
    /// <summary>
    /// Starts as argument slot 1. The creator replaces it with a generated name in OnJoinedLobby,
    /// and Update copies the manager's RoomId into it whenever that is non-null, on either side.
    /// </summary>
    private string roomId;
    /// <summary>
    /// Only ever set to true here: by Photon failure callbacks, the manager's failure flag, pausing
    /// or the 30-second limit.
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
        // A scene name ending in "2" gives levelId 2 and AvailableTournaments()[1]. A non-digit
        // last character makes int.Parse throw.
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
        // This local 0.80 overrides the label size set above, so labels end at 16 × screen ratio ×
        // 0.8, about 13 for a screen ratio of 1.
        float ratio = 0.80f;
        Skin.label.fontSize = Mathf.RoundToInt(16 * ScreenHelper.GetScreenRatio() * ratio);
        Skin.button.fontSize = Mathf.RoundToInt(20 * ScreenHelper.GetScreenRatio() * ratio);
        // Called directly at start. An invitee started without a room id reaches JoinRoom with a
        // null roomId here, and Update joins once the manager supplies the id.
        OnJoinedLobby();
    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame, so a room id arriving from the manager at any time replaces the
        // local one.
        if (FriendConnectionManager.Instance.RoomId != null )
        {
            roomId = FriendConnectionManager.Instance.RoomId;
        }
        // Runs once per screen for the invitee: the creator's arcade and specials choices override
        // the local ones, and an id that came after Start, which had none to join, is joined here.
        if (roomId != null && !roomRequestJoined && !createdRoom)
        {
            roomRequestJoined = true;
            arcadeModeEnabled = FriendConnectionManager.Instance.ArcadeModeEnabled;
            specialSkillsEnabled = FriendConnectionManager.Instance.SpecialsEnabled;
            if (ScreenManager.Args[1] == null)
            {
                PhotonNetwork.JoinRoom(roomId);
            }
            Debug.Log("CONNECTED PHOTON");
        }
        // Stays in place, rechecked every frame, until the fight scene's stream progress is
        // exactly 1.
        if (state == LoadingState.LOADING && Application.GetStreamProgressForLevel(nextScreen) == 1f)
        {
            ScreenManager.LoadLevel(nextScreen, 3, true, true, player, opponent, players, nextScreen, tournament, gameVersion, false);
        }

        // The state is not checked, so 30 seconds after the screen loads the failure flag is set
        // for creator and invitee alike, even while they are still waiting for the other player.
        if (Time.timeSinceLevelLoad > 30)
        {
            failedConnection = true;
        }
    }

    public void OnGUI()
    {
        GUI.skin = Skin;
        // The manager's failure flag is copied on every GUI pass; like every other source here, it
        // can only set the flag and never clear it.
        if (FriendConnectionManager.Instance.ConnectionFailed)
        {
            failedConnection = true;
        }
        GUI.color = new Color(1f, 1f, 1f, 1f);
        // A 300×200 box scaled by ratio and centred; for ratio 1 on a 1280×720 screen it starts at
        // (490, 260).
        GUILayout.BeginArea(new Rect(Screen.width / 2 - 150 * ratio, Screen.height / 2 - 100 * ratio, 300 * ratio, 200 * ratio));
        string label = lang.GetString("loading");
        // On failure the message is drawn in the box in yellow and the shared loading text is
        // hidden. Otherwise "loading..." goes to GUIControllerLoading and the box label is
        // blanked.
        if (failedConnection)
        {
            GUI.color = new Color(.93f, 1f, 0f, 1f);
            label = lang.GetString("connection_failed");
            GUIControllerLoading.Instance.HideLoadingText();
        }
        else
        {
            GUIControllerLoading.Instance.ShowLoadingText(label + "...");
            label = string.Empty;
        }
        GUILayout.Label(label, GUILayout.Width(260 * ratio), GUILayout.Height(67 * ratio));
        GUI.color = new Color(1f, 1f, 1f, 1f);
        GUILayout.Space(10 * ratio);
        // The only button, shown just after a failure. It leaves both Photon and the manager,
        // reports an invitation error and returns to the menu.
        if (failedConnection && GUILayout.Button(lang.GetString("back_menu"), GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
        {
            PhotonNetwork.Disconnect();
            FriendConnectionManager.Instance.Disconnect();
            InfinarioController.Instance.ReportInvitationErrorGame();
            ScreenManager.LoadLevel("Menu");
        }
        GUILayout.Space(10 * ratio);
        GUILayout.Label(string.Empty, GUILayout.Width(260 * ratio), GUILayout.Height(67 * ratio));
        GUILayout.EndArea();
        Debug.Log(state);
    }

    void OnJoinedLobby()
    {
        Debug.Log("LOBBY JOINED");
        // The creator names the room roomName followed by a GUID in "N" format, which is 32 hex
        // digits with no hyphens, so every match gets a fresh hidden room capped at
        // tournament.Players. The invitee only joins and never creates.
        if (createdRoom)
        {
            byte maxPlayers = (byte)tournament.Players;
            roomId = roomName + System.Guid.NewGuid().ToString("N");
            RoomOptions roomOptions = new RoomOptions() { isVisible = false, isOpen = true, maxPlayers = maxPlayers };
            PhotonNetwork.CreateRoom(roomId, roomOptions, TypedLobby.Default);
            newId = 1;
        }
        else
        {
            PhotonNetwork.JoinRoom(roomId);
        }
    }

    void OnJoinedRoom()
    {
        Debug.Log("ROOM JOINED");
        roomJoined = true;
        PlayerDefinition def = PreferencesManager.PlayerDefinition;
        // PlayerId is the room's player count on entry, so the creator gets 1 and the invitee 2.
        // Attack and defence include the stored boosts, and kickLvl fills the speed slot.
        player = new GLPlayer(PhotonNetwork.playerList.Length, def.hitLvl + def.boostAttack, def.defenseLvl + def.boostDefense, def.kickLvl, def.specialLvl, def.fillClr, def.outlineClr, def.specialSkillId, def.hatEqupId, def.shortsEqupId, def.glowesEqupId, def.bootsEqupId, def.nick, def.lvl, overallProgress.gamesWon, overallProgress.gamesLost, 1f, def.lightClr);
        players.Add(player.PlayerId, player);
        state = LoadingState.WAITING_FOR_SECOND_PLAYER;
        // Both sides push these on entering the room. The region is the literal "us", and the
        // level sent is tournament.TournamentId rather than levelId.
        FriendConnectionManager.Instance.SendRoomId(roomId);
        FriendConnectionManager.Instance.SendServerRegion("us");
        FriendConnectionManager.Instance.SendLevelId(tournament.TournamentId);
        FriendConnectionManager.Instance.SendArcadeMode(arcadeModeEnabled);
        FriendConnectionManager.Instance.SendSpecials(specialSkillsEnabled);
        // True only if the room was already full when this client entered, that is, it arrived
        // last. It sends its fighter with "response" so the receiver keeps its own scene.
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
        // The client already in the room answers a newcomer that fills it. It sends its
        // nextScreen, so the newcomer adopts that scene. Moving to WAITING_FOR_INFO stops further
        // sends.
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
        // "response" keeps the local scene, and anything else, null included, replaces it. A name
        // that TryGetLevelId rejects drops the whole call before any state changes.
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
        // A PlayerId already in the map makes Dictionary.Add throw, and the empty catch ignores
        // it, so a repeated call adds nobody.
        try
        {
            opponent = new GLPlayer(playerId, hitLvl, defenseLvl, speedLvl, specialLvl, new Color(fillClr.x, fillClr.y, fillClr.z), new Color(outlineClr.x, outlineClr.y, outlineClr.z), specialSkillId, hatEqupId, shortsEqupId, glovesEqupId, bootsEqupId, name, lvl, wons, looses, 1f, new Color(lightClr.x, lightClr.y, lightClr.z));
            players.Add(opponent.PlayerId, opponent);
        }
        catch
        {
        }
        // Compared against the player count of the tournament just chosen from the received level;
        // 2 of 2 starts loading.
        if (players.Count == tournament.Players)
        {
            state = LoadingState.LOADING;
        }
    }

    [PunRPC]
    void SetupFight(string level, int playerId, int hitLvl, int defenseLvl, int speedLvl, int specialLvl, Vector3 fillClr, Vector3 outlineClr, int specialSkillId,
        int hatEqupId, int shortsEqupId, int glovesEqupId, int bootsEqupId, string name, int lvl, int wons, int looses, int gameVersion, int health, int arg1, int arg2, int arg3, Vector3 lightClr)
    {
        // There is no "response" handling here: the level is validated exactly as sent.
        int receivedLevelId;
        if (!TryGetLevelId(level, out receivedLevelId))
            return;
        nextScreen = level;
        this.gameVersion = gameVersion;
        levelId = receivedLevelId;
        tournament = TournamentsManager.AvailableTournaments()[levelId - 1];
        // With every player known, later calls still update the level, version and tournament but
        // add no one.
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
    /// 1 to the tournament count. On false, id is 0 or the out-of-range digit, such as 0 for a name
    /// ending in "0".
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
        // Pausing is treated as a failed connection. The client leaves the manager and Photon,
        // then returns to the menu without reporting an error.
        if (pauseStatus)
        {
            failedConnection = true;
            FriendConnectionManager.Instance.Disconnect();
            PhotonNetwork.Disconnect();
            ScreenManager.LoadLevel("Menu");
        }
    }
}
