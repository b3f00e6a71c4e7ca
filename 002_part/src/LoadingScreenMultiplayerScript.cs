/*
 * Awake takes the next scene, the tournament and the progress from ScreenManager.Args, and Start
 * looks for an open room tagged with the tournament id, creating one when none is found. When the
 * room is full, each side sends its fighter by RPC: the one joining sends at once, the one already
 * waiting sends when the other connects. Receiving the other side's fighter loads the match scene.
 * Update and the connection failure callbacks fall back to the offline scene.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loading screen for an online tournament match: joins a random open room of the tournament or
/// makes one, and swaps fighter data with the opponent over RPC; the first player in the room is 1,
/// the game server. With no server, or no opponent in time, the match is played offline.
/// </summary>
public class LoadingScreenMultiplayerScript : Photon.MonoBehaviour
{
    /// <summary>
    /// Seconds since the scene loaded, connecting included, before Update gives up on an opponent.
    /// </summary>
    public float waitingTime = 10f;

    private const string roomName = "StreetFightingRoom";
    // The room property that random joins match on: the tournament's id.
    private const string tournamentProperty = "tournament";
    private int gameVersion = 20;

    private string nextScreen;
    private GLTournament tournament;
    private MultiplayerTournamentProgress progress;
    private GLPlayer player;
    private Dictionary<int, GLPlayer> players = new Dictionary<int, GLPlayer>();
    private Lang lang;

    private void Awake()
    {
        nextScreen = (string)ScreenManager.Args[0];
        tournament = (GLTournament)ScreenManager.Args[1];
        progress = (MultiplayerTournamentProgress)ScreenManager.Args[2];
    }

    void Start()
    {
        lang = new Lang(Resources.Load("lang", typeof(TextAsset)) as TextAsset, Application.systemLanguage.ToString());
        GUIControllerLoading.Instance.ShowLoadingText(lang.GetString("loading") + "...");
        // Only open rooms whose tournament property equals this id and whose size is
        // tournament.Players can be joined.
        PhotonNetwork.JoinRandomRoom(TournamentProperties(), (byte)tournament.Players);
    }

    void Update()
    {
        // Stays true until SetupFight adds the opponent: still 1 of 2 players after 10 s means
        // offline.
        if (players.Count < tournament.Players && Time.timeSinceLevelLoad > waitingTime)
        {
            PlayOffline();
        }
    }

    void OnPhotonRandomJoinFailed()
    {
        // Listing the property for the lobby is what lets other clients' random joins match this
        // room on it.
        RoomOptions roomOptions = new RoomOptions() { isVisible = true, isOpen = true, maxPlayers = (byte)tournament.Players, customRoomProperties = TournamentProperties(), customRoomPropertiesForLobby = new string[] { tournamentProperty } };
        // A GUID in N form, 32 hex digits, keeps names apart; for tournament 3 the name starts
        // with StreetFightingRoom3-.
        PhotonNetwork.CreateRoom(roomName + tournament.TournamentId + "-" + System.Guid.NewGuid().ToString("N"), roomOptions, TypedLobby.Default);
    }

    private ExitGames.Client.Photon.Hashtable TournamentProperties()
    {
        return new ExitGames.Client.Photon.Hashtable() { { tournamentProperty, tournament.TournamentId } };
    }

    void OnJoinedRoom()
    {
        // The local fighter takes the Photon player ID as its player id.
        player = ScreenManager.LocalPlayer(PhotonNetwork.player.ID);
        players.Add(player.PlayerId, player);
        GUIControllerLoading.Instance.ShowLoadingText(lang.GetString("waiting") + "...");
        // Whoever fills the room sends at once; the one who was waiting sends from
        // OnPhotonPlayerConnected.
        if (PhotonNetwork.playerList.Length == tournament.Players)
        {
            SendPlayer();
        }
    }

    void OnPhotonPlayerConnected()
    {
        SendPlayer();
    }

    private void SendPlayer()
    {
        // The argument order must match SetupFight's parameters.
        photonView.RPC("SetupFight", PhotonTargets.Others, player.PlayerId, player.HitLvl, player.DefenseLvl, player.SpeedLvl, player.SpecialLvl, player.ColorFill, player.ColorOutline, player.SpecialSkillId, player.hatId, player.shortsId, player.glovesId, player.bootsId, player.Name, player.Level, player.Wons, player.Looses, player.ColorLight);
    }

    [PunRPC]
    void SetupFight(int playerId, int hitLvl, int defenseLvl, int speedLvl, int specialLvl, Color fillClr, Color outlineClr, int specialSkillId,
        int hatEqupId, int shortsEqupId, int glovesEqupId, int bootsEqupId, string name, int lvl, int wons, int looses, Color lightClr)
    {
        GLPlayer opponent = new GLPlayer(playerId, hitLvl, defenseLvl, speedLvl, specialLvl, fillClr, outlineClr, specialSkillId, hatEqupId, shortsEqupId, glovesEqupId, bootsEqupId, name, lvl, wons, looses, 1f, lightClr);
        players.Add(opponent.PlayerId, opponent);
        // The match scene reads these arguments by position.
        ScreenManager.LoadLevel(nextScreen, 0, tournament, progress, player, opponent, players, nextScreen, gameVersion);
    }

    void OnFailedToConnectToPhoton()
    {
        PlayOffline();
    }

    void OnConnectionFail()
    {
        PlayOffline();
    }

    private void PlayOffline()
    {
        // Leaves Photon before loading the scene with only the tournament and the progress as
        // arguments.
        PhotonNetwork.Disconnect();
        ScreenManager.LoadLevelOffline(nextScreen, new object[] { tournament, progress });
    }
}
