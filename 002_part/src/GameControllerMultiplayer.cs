/*
 * Runs a two-player networked match on top of the shared GameController logic, mirroring each
 * gameplay action between devices with Photon RPCs. Awake reads the match setup from
 * ScreenManager.Args and Start builds the windows. Ready and RPCReady then move the state from
 * LOADING through READY to PLAYING. The client whose local player id is 1 acts as game server: it
 * instantiates the ragdolls and applies the physics-side effects that other clients only request.
 * Most local overrides apply or send an action, while the RPC handlers find the target by id in
 * the players and playersGameObjects dictionaries. Update exchanges half-second alive messages and
 * ends the match after 7 seconds of silence; RPCGameFinished settles the result, rewards and
 * saves, and CloseConnection disconnects once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Multiplayer variant of GameController; fields such as players, state, report, soundScript and
/// alivePlayers used below are inherited from the base class.
/// </summary>
public class GameControllerMultiplayer : GameController
{
    /// <summary>
    /// Time since last alive info was sent
    /// </summary>
    private float lastAliveInfoSent = 0f;

    /// <summary>
    /// Time since last alive info was received from opponent
    /// </summary>
    private float lastAliveInfoReceived = 0f;

    /// <summary>
    /// First timestamp used to resolve internet connection loss 
    /// </summary>
    private int firstTimestamp;

    /// <summary>
    /// Window shown when error occurred in the game
    /// </summary>
    private GamePlayErrorWindow errorWindow;

    /// <summary>
    /// Time since multiplayer game was finished
    /// </summary>
    private float closingConnectionDelta = 0f;

    /// <summary>
    /// Number of players that are ready and waiting for game start
    /// </summary>
    private int PlayersReadyCount = 0;

    /// <summary>
    /// Number of players that loaded the game level
    /// </summary>
    private int playersLoadedCount = 0;

    /// <summary>
    /// Last second on which ping was noted
    /// </summary>
    private float lastSecondPing = 0f;

    /// <summary>
    /// Total ping count
    /// </summary>
    private int pingCount = 0;

    /// <summary>
    /// Sum of all pings
    /// </summary>
    private float pingSum = 0f;


    /// <summary>
    /// Gets game parameters, instantiates score and initialize tournament rules
    /// </summary>
    public override void Awake()
    {


        // ScreenManager.Args must hold these types at indices 1 to 7, or the casts and indexing
        // throw; index 0 is not read here.
        tournament = (GLTournament)ScreenManager.Args[1];
        progress = (MultiplayerTournamentProgress)ScreenManager.Args[2];
        player = (GLPlayer)ScreenManager.Args[3];
        opponent = (GLPlayer)ScreenManager.Args[4];
        levelName = (string)ScreenManager.Args[6];
        report = new GameReport();
        // Overall progress is loaded for every match and is updated in RPCGameFinished whether or
        // not a tournament is played.
        overallProgress = PreferencesManager.LoadMultiplayerOverallTournamentProgress();
        players = (Dictionary<int, GLPlayer>)ScreenManager.Args[5];
        playersGameObjects = new Dictionary<int, GameObject>();

        // Photon routes RPCs by view id, so both clients fix the same id here so that calls sent
        // by one reach this controller on the other.
        photonView.viewID = 1;
        globalRulesActive = true;
        gameVersion = (int)ScreenManager.Args[7];
        // Each tournament rule can only switch a feature off; nothing here switches one back on,
        // so any flag not matched keeps the value it already had.
        foreach (GLTournament.TournamentRule rule in tournament.Rules)
        {
            if (rule == GLTournament.TournamentRule.NO_SPECIALS)
            {
                specialsDisabled = true;
            }
            if (rule == GLTournament.TournamentRule.NO_KICKS)
            {
                kicksDisabled = true;
            }
            if (rule == GLTournament.TournamentRule.NO_PUWER_UPS)
            {
                powerUpsDisabled = true;
            }
            if (rule == GLTournament.TournamentRule.NO_PUWER_UPS_SPECIAL)
            {
                powerUpsSpecialDisabled = true;
            }
        }

        multiplayer = true;
    }

    /// <summary>
    /// Starts core components, creates game windows, notes first network timestamp and keeps screen awake
    /// </summary>
    public override void Start()
    {
        base.Start();
        // Windows are centred from their half sizes; with ratio 1 on a 1280 by 720 screen this
        // rect starts at x 500, y 188 and is 280 by 345.
        readyWindow = new ReadyWindow(new Rect(Screen.width / 2 - 140 * ratio, Screen.height / 2 - 172 * ratio, 280 * ratio, 345 * ratio), player, opponent, this);
        // A non-null progress marks a tournament match, here and in CloseGame and RPCGameFinished;
        // both branches build the same windows.
        if (progress != null)
        {
            wonWindow = new WonWindow(new Rect(Screen.width / 2 - 275 * ratio, Screen.height / 2 - 172 * ratio, 550 * ratio, 345 * ratio), this);
            lostWindow = new LostWindow(new Rect(Screen.width / 2 - 275 * ratio, Screen.height / 2 - 172 * ratio, 550 * ratio, 345 * ratio), this, false);
        }
        else
        {
            wonWindow = new WonWindow(new Rect(Screen.width / 2 - 275 * ratio, Screen.height / 2 - 172 * ratio, 550 * ratio, 345 * ratio), this);
            lostWindow = new LostWindow(new Rect(Screen.width / 2 - 275 * ratio, Screen.height / 2 - 172 * ratio, 550 * ratio, 345 * ratio), this, false);
        }

        diconnectedWindow = new DisconnectedWindow(new Rect(Screen.width / 2 - 140 * ratio, Screen.height / 2 - 139 * ratio, 280 * ratio, 278 * ratio));
        errorWindow = new GamePlayErrorWindow(new Rect(Screen.width / 2 - 140 * ratio, Screen.height / 2 - 139 * ratio, 280 * ratio, 278 * ratio), this);

        // Stored once so Update can add time since level load to it and estimate the peer's
        // current timestamp.
        firstTimestamp = PhotonNetwork.networkingPeer.TimestampOfLastSocketReceive;

        // Keeps the device from dimming or sleeping, since a pause ends the match in
        // OnApplicationPause.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    /// <summary>
    /// Sets ready state and waiting label and send info to opponent, if all players are ready, play begins
    /// </summary>
    public override void Ready()
    {
        Debug.Log("state " + state);
        // Only the first call while LOADING counts; later calls are ignored, so each client adds
        // exactly one ready notice.
        if (state == GameState.LOADING)
        {
            state = GameState.READY;
            GUIController.Instance.ShowWaitingLabel();
            // The direct call counts this client on its own device and the RPC counts it on every
            // other device, so each PlayersReadyCount reaches Players.Count once all are ready.
            RPCReady();
            photonView.RPC("RPCReady", PhotonTargets.Others);
        }
    }

    /// <summary>
    /// Hides waiting label, sets playerGameObject and specialSkill and  makes full health indicator for client player right and sets player life for client player
    /// </summary>
    public override void GameStarted()
    {
        base.GameStarted();
        GUIController.Instance.HideWaitingLabel();

        GameObject go = null;
        // TryGetValue leaves go null when this player's ragdoll is not registered yet, and then no
        // special skill is taken from it.
        playersGameObjects.TryGetValue(player.PlayerId, out go);
        playerGameObject = go;
        if (go != null)
        {
            SpecialSkillScript script = go.GetComponent<SpecialSkillScript>();
            specialSkill = (SpecialSkill)script.SpecialSkillActivator;
        }

        foreach (GLPlayer p in players.Values)
        {
            GameObject playerGO = null;
            playersGameObjects.TryGetValue(p.PlayerId, out playerGO);
            if (playerGO != null)
            {
                // LifeChanged takes the fraction of life lost: Life 30 of LifeFull 100 sends 0.7,
                // so each ragdoll's indicator matches the synced life.
                playerGO.SendMessage("LifeChanged", (1 - p.Life / p.LifeFull));
            }

        }


    }

    /// <summary>
    /// Tells to opponent that the game on client device is ended
    /// </summary>
    /// <param name="playerId"></param>
    public override void GameFinished(int playerId)
    {
        // Other clients get the finish notice with disconnected set to false, and the same handler
        // then runs here so both devices settle the match the same way.
        photonView.RPC("RPCGameFinished", PhotonTargets.Others, playerId, false);

        RPCGameFinished(playerId, false);

    }

    /// <summary>
    /// Destroys photon networking object and loads menu depending on if game was won or lost
    /// </summary>
    public override void CloseGame()
    {
        // The Photon connection is dropped before the menu loads; the menu argument depends on the
        // result and on whether a tournament was played.
        PhotonNetwork.Disconnect();
        if (report.won)
        {
            object[] args = new object[1];

            if (progress != null)
            {

                args[0] = (int)ScreenManager.levelNames.MULTIPLAYER_GAME;

            }
            else
            {
                args[0] = (int)ScreenManager.levelNames.MULTIPLAYER_QUICK_GAME;
            }
            ScreenManager.LoadLevel("Menu", args);
        }
        else
        {
            object[] args = new object[1];

            if (progress != null)
            {
                args[0] = (int)ScreenManager.levelNames.MULTIPLAYER_TOURNAMENT;
            }
            else
            {
                args[0] = (int)ScreenManager.levelNames.MULTIPLAYER_QUICK_GAME_LOSS;
            }
            ScreenManager.LoadLevel("Menu", args);
        }
    }

    /// <summary>
    /// Starts clockwise kick for given player and invokes appropriate rpc to all clients, plays sound
    /// </summary>
    /// <param name="player"></param>
    public override void MakeKickClockwise(GLPlayer player)
    {
        // A kick starts only when charged; resetting kickDeltaTime to 0 starts the charge over.
        if (player.isKickCharged())
        {
            player.kickDeltaTime = 0f;
            player.IsKicking = true;
            // Sending to All also runs RPCMakeKickClockwise on this client, which is where the
            // server applies the kick to the ragdoll.
            photonView.RPC("RPCMakeKickClockwise", PhotonTargets.All, player.PlayerId);
            soundScript.PlayKickSound();
        }
    }

    /// <summary>
    /// Starts counter clockwise kick for given player and invokes appropriate rpc to all clients
    /// </summary>
    /// <param name="player"></param>
    public override void MakeKickCounterClockwise(GLPlayer player)
    {
        if (player.isKickCharged())
        {
            player.kickDeltaTime = 0f;
            player.IsKicking = true;
            // Same flow as the clockwise kick, using the counter clockwise handler.
            photonView.RPC("RPCMakeKickCounterClockwise", PhotonTargets.All, player.PlayerId);
            soundScript.PlayKickSound();
        }

    }

    /// <summary>
    /// Updates opponent's life and sends info to all clients
    /// </summary>
    /// <param name="playerId"></param>
    /// <param name="lifeOpp"></param>
    public override void UpdatePlayerLife(int playerId, float lifeOpp)
    {

        // The base class applies the new life here first, then other clients set it through
        // RPCUpdatePlayerLife.
        base.UpdatePlayerLife(playerId, lifeOpp);
        photonView.RPC("RPCUpdatePlayerLife", PhotonTargets.Others, playerId, lifeOpp);
    }

    /// <summary>
    /// Sends combo info to client with given player Id and show combo if player is opponent, no matter who is host
    /// </summary>
    /// <param name="playerId"></param>
    /// <param name="combo"></param>
    public override void UpdatePlayerCombo(int playerId, int combo)
    {
        // Others store the combo through RPCUpdatePlayerCombo; this client only shows it when the
        // player belongs to this device.
        photonView.RPC("RPCUpdatePlayerCombo", PhotonTargets.Others, playerId, combo);
        GLPlayer p = null;
        players.TryGetValue(playerId, out p);

        if (IsPlayerOfClient(p))
        {
            GUIController.Instance.ShowCombo(combo);
        }
    }

    public override void FireSpecialSkill()
    {
        // The local ragdoll fires at once; on the other devices the handler acts only when that
        // device is the game server.
        if (player.ControlEnabled)
        {
            playerGameObject.SendMessage("FireSpecialSkill");
            photonView.RPC("RPCFireSpecialSkill", PhotonTargets.Others, player.PlayerId);
        }
    }

    public override void DefenseHit(Vector2 position)
    {
        // Sent to All so every device, this one included, runs the base hit effect through the RPC
        // handler.
        photonView.RPC("RPCDefenseHit", PhotonTargets.All, position);
    }

    public override void IncommingHit(int playerId, Vector2 position, bool kick)
    {
        photonView.RPC("RPCIncommingHit", PhotonTargets.All, playerId, position, kick);
    }

    public override void OutgoingHit(int playerId, Vector2 position, bool kick)
    {
        photonView.RPC("RPCOutgoingHit", PhotonTargets.All, playerId, position, kick);
    }

    /// <summary>
    /// Finishes game on client side, calculates reward, shows won or lost window and saves player status
    /// </summary>
    /// <param name="playerId"></param>
    [PunRPC]
    public virtual void RPCGameFinished(int playerId, bool disconnected)
    {
        // Counts every finish notice, local and remote, before the guard below, so a second notice
        // still raises the count.
        finishedCount++;
        alivePlayers.Remove(playerId);
        // The match ends when the local player has no life left or at most one player is still
        // alive.
        if (Player.Life <= 0 || alivePlayers.Count <= 1)
        {
            // Only the first qualifying notice settles the match; a repeated one returns here and
            // never reaches the CloseConnection call at the end, so Update closes the connection
            // instead.
            if (state == GameState.FINISHED || state == GameState.DISCONNECTED)
            {
                return;
            }
            state = GameState.FINISHED;
            report.duration = Time.time - playingStartTime;

            // A win needs the local player alive and the finish not caused by a disconnect.
            if (player.Life > 0 && !disconnected)
            {
                report.won = true;
            }
            // Remaining life ratios become percentages, for example 0.45 gives 45.
            report.healthRemaining = player.LifeRatioRemaining * 100;
            report.opponentsHealthRemaining = opponent.LifeRatioRemaining * 100;
            report.date = DateTime.Today.ToShortDateString();
            report.time = DateTime.Now.ToShortTimeString();
            // Only tournament matches update tournament progress, spend a match, use up a boost
            // and cost health.
            if (progress != null)
            {
                report.opponentsName = opponent.Name;


                report.tournamentId = tournament.TournamentId;
                report.season = progress.tournamentPlayedTimes;

                UpdateTournamentProgress(progress, report, tournament);

                // The old count and its date are copied from the new value, so both describe the
                // state after this match.
                PreferencesManager.PlayerDefinition.remainingMatches--;
                PreferencesManager.PlayerDefinition.remainingMatchesOld = PreferencesManager.PlayerDefinition.remainingMatches;
                PreferencesManager.PlayerDefinition.dateOld = DateTime.Today.Date.ToShortDateString();

                // Boost stats are cleared only when the counter lands exactly on zero.
                PreferencesManager.PlayerDefinition.boostRemaining--;
                if (PreferencesManager.PlayerDefinition.boostRemaining == 0)
                {
                    PreferencesManager.PlayerDefinition.boostAttack = 0;
                    PreferencesManager.PlayerDefinition.boostDefense = 0;
                }
                // Health drops by the lost life in tenths: Life 30 of LifeFull 100 gives 0.7 times
                // 10, so 7 points.
                PreferencesManager.PlayerDefinition.health -= Mathf.RoundToInt((1 - Player.Life / Player.LifeFull) * 10);

                // Stored as whole seconds since a fixed UTC epoch, marking when health recovery is
                // timed from.
                long cTime = (long)((DateTime.UtcNow - new DateTime(2016, 1, 1))).TotalSeconds;
                PreferencesManager.PlayerDefinition.lastHealthRecovered = cTime;

            }

            // The overall progress is updated for every match, with no tournament passed.
            UpdateTournamentProgress(overallProgress, report, null);
            if (report.won)
            {


                // Money is rewarded only for a win and is added both to the spendable balance and
                // to the running total.
                reward = GLRewardCalculator.calculateReward(tournament.TournamentId, report.duration, player.LifeRatioRemaining, player.MaxCombo, player.Kicks);
                PreferencesManager.PlayerDefinition.money += reward;
                PreferencesManager.PlayerDefinition.moneyTotal += reward;
            }

            // Damage sums the life fractions lost by every other player; one opponent left with
            // 0.25 of its life gives 0.75.
            damage = 0;
            foreach (GLPlayer po in players.Values)
            {
                if (po.PlayerId != player.PlayerId)
                {
                    damage += 1 - po.LifeRatioRemaining;
                }
            }
            xpPoints = GLRewardCalculator.calculateXpPoints(tournament.TournamentId, report.duration, player.LifeRatioRemaining, damage, player.MaxCombo, player.Kicks);
            // XP is still calculated but is zeroed when the match ended by disconnect.
            if (disconnected)
            {
                xpPoints = 0;
            }

            // PlayerDefinition is saved once, after all of its changes above.
            PreferencesManager.PlayerDefinition.ptsXP += xpPoints;
            PreferencesManager.SavePlayerDefinition();

            if (report.won)
            {
                InfinarioController.Instance.ReportWonOnlineGame(levelName, player.Level, player.HitLvl, player.DefenseLvl, player.SpecialLvl, player.SpeedLvl, player.SpecialSkillId,
                    opponent.Level, opponent.HitLvl, opponent.DefenseLvl, opponent.SpecialLvl, opponent.SpeedLvl, opponent.SpecialSkillId, player.LifeRatioRemaining, disconnected);
            }
            else
            {
                InfinarioController.Instance.ReportLostOnlineGame(levelName, player.Level, player.HitLvl, player.DefenseLvl, player.SpecialLvl, player.SpeedLvl, player.SpecialSkillId,
                                    opponent.Level, opponent.HitLvl, opponent.DefenseLvl, opponent.SpecialLvl, opponent.SpeedLvl, opponent.SpecialSkillId, player.LifeRatioRemaining, disconnected);
            }

            // Average ping over the one-second samples taken in Update.
            InfinarioController.Instance.ReportPing(pingSum / pingCount);



            if (report.won)
            {
                GUIController.Instance.ShowWonLabel();
                soundScript.PlayWonSound();
                // The windows are shown by name through Invoke after the result label has played;
                // on a disconnect loss the disconnected window comes 0.5 s before the lost window.
                Invoke("ShowWonWindow", 2.0f);
            }
            else
            {
                if (disconnected)
                {
                    Invoke("ShowDisconnectedWindow", 1.5f);
                }
                GUIController.Instance.ShowLostLabel();
                soundScript.PlayLostSound();
                Invoke("ShowLostWindow", 2.0f);
            }

            // Once both players' finish notices are counted the connection closes at once;
            // otherwise Update closes it after one second in FINISHED.
            if (finishedCount == 2)
            {
                CloseConnection();
            }
        }
    }


    /// <summary>
    /// Called by name through Invoke in RPCGameFinished, so renaming it breaks that string.
    /// </summary>
    protected void ShowDisconnectedWindow()
    {
        diconnectedWindow.Showing = true;
    }

    /// <summary>
    /// Updates opponent's life on given playerId
    /// </summary>
    /// <param name="playerId"></param>
    /// <param name="lifeOpp"></param>
    [PunRPC]
    public void RPCUpdatePlayerLife(int playerId, float lifeOpp)
    {
        // playerId must be in both players and playersGameObjects; if it is missing, p or go stays
        // null and the next use throws.
        GLPlayer p = null;
        GameObject go = null;
        players.TryGetValue(playerId, out p);
        p.Life = lifeOpp;
        playersGameObjects.TryGetValue(playerId, out go);
        // Same lost-life fraction as in GameStarted, so the ragdoll's indicator follows the synced
        // value.
        go.SendMessage("LifeChanged", (1 - p.Life / p.LifeFull));

    }

    /// <summary>
    /// Updates combo and shows it for given player
    /// </summary>
    /// <param name="playerId"></param>
    /// <param name="combo"></param>
    [PunRPC]
    public void RPCUpdatePlayerCombo(int playerId, int combo)
    {
        GLPlayer p = null;
        // Unknown ids are ignored here, unlike in most other handlers.
        if (!players.TryGetValue(playerId, out p)) { return; }

        p.Combo = combo;
        if (IsPlayerOfClient(p))
        {
            GUIController.Instance.ShowCombo(combo);
        }
    }

    /// <summary>
    /// Checks if all players are ready, if that is game server, instantiate player, all clients wait for all ready and from that moment game starts
    /// </summary>
	[PunRPC]
    public void RPCReady()
    {
        PlayersReadyCount++;
        Debug.Log("count " + PlayersReadyCount + " " + Players.Count);
        // Only the game server spawns the ragdolls, and only when its count reaches Players.Count;
        // other clients just switch to PLAYING.
        if (IsGameServer())
        {
            if (PlayersReadyCount == Players.Count)
            {
                state = GameState.PLAYING;

                foreach (GLPlayer p in players.Values)
                {
                    Debug.Log("instantiating player " + p.PlayerId);
                    // Id and colour channels travel as Photon instantiation data so every client
                    // can set up the spawned ragdoll.
                    object[] playerInfo =
                    {
                        p.PlayerId,
                        p.ColorFill.r,
                        p.ColorFill.g,
                        p.ColorFill.b,
                        p.ColorOutline.r,
                        p.ColorOutline.g,
                        p.ColorOutline.b
                    };

                    // Records which player is being instantiated while PhotonNetwork.Instantiate
                    // runs.
                    ongoingInstantiationPlayerId = p.PlayerId;
                    GameObject go;
                    // Player 1, the server's own player, uses the player prefab and becomes
                    // playerGameObject; all others use the opponent prefab.
                    if (p.PlayerId == 1)
                    {
                        // Spawn x is id times 3 minus 3, so player 1 starts at x 0 and player 2 at
                        // x 3, both at z 9.
                        go = PhotonNetwork.Instantiate("RagdollPhotonPlayer4", new Vector3(p.PlayerId * 3 - 3, 0f, 9f), Quaternion.identity, 0, playerInfo);
                        playerGameObject = go;
                        playerGameObject.name = p.PlayerId + "";
                    }
                    else
                    {
                        go = PhotonNetwork.Instantiate("RagdollPhotonOpponent4", new Vector3(p.PlayerId * 3 - 3, 0f, 9f), Quaternion.identity, 0, playerInfo);
                    }
                    // The tag holds the numeric player id, which the Set methods read back with
                    // int.Parse, so it must stay a plain number.
                    go.tag = p.PlayerId + "";
                    go.name = p.PlayerId + "";
                    go.SendMessage("SetPlayer", p);
                    RagdollScript rs = (RagdollScript)go.GetComponent(typeof(RagdollScript));
                    // Body parts are tagged with the owner's id so hits can be attributed to a
                    // player.
                    rs.SetupBodyPartsTags(p.PlayerId);
                }
            }
        }
        else
        {
            if (PlayersReadyCount == Players.Count)
            {
                state = GameState.PLAYING;
            }
        }
    }

    /// <summary>
    /// Check if all players loaded the game, if true setS playerLoaded true
    /// </summary>
    [PunRPC]
    public void RPCLoaded()
    {
        playersLoadedCount++;
        // Uses >= so extra loaded notices keep playersLoaded true instead of missing the exact
        // count.
        if (playersLoadedCount >= Players.Count)
        {
            playersLoaded = true;
        }
    }

    /// <summary>
    /// Make clockwise kick for given player, plays sound, on server
    /// </summary>
    /// <param name="playerId"></param>
    [PunRPC]
    public void RPCMakeKickClockwise(int playerId)
    {
        soundScript.PlayKickSound();
        // Every client plays the sound, but only the server moves the ragdoll, since it runs the
        // physics.
        if (IsGameServer())
        {
            GameObject go = null;
            playersGameObjects.TryGetValue(playerId, out go);
            GLPlayer p = null;
            players.TryGetValue(playerId, out p);
            // Both lookups must succeed; a missing id leaves p or go null and throws.
            p.kickDeltaTime = 0f;
            p.IsKicking = true;
            go.SendMessage("MakeKickClockwise");
        }
    }

    /// <summary>
    /// Make counter clockwise kick for given player, plays sound, on server
    /// </summary>
    /// <param name="playerId"></param>
    [PunRPC]
    public void RPCMakeKickCounterClockwise(int playerId)
    {

        soundScript.PlayKickSound();
        // Mirrors RPCMakeKickClockwise for the opposite direction.
        if (IsGameServer())
        {
            GameObject go = null;
            playersGameObjects.TryGetValue(playerId, out go);
            GLPlayer p = null;
            players.TryGetValue(playerId, out p);
            p.kickDeltaTime = 0f;
            p.IsKicking = true;
            go.SendMessage("MakeKickCounterClockwise");
        }

    }

    /// <summary>
    /// Fires special skill for given player, on server
    /// </summary>
    /// <param name="playerId"></param>
    [PunRPC]
    public void RPCFireSpecialSkill(int playerId)
    {
        Debug.Log("special RPC " + playerId);
        // Only the server applies the skill to the ragdoll named by the id.
        if (IsGameServer())
        {
            GameObject go = null;
            playersGameObjects.TryGetValue(playerId, out go);
            go.SendMessage("FireSpecialSkill");
        }
    }

    public override bool IsGameServer()
    {
        // Each client decides from its own local player, so exactly the device holding player 1
        // answers true.
        return player.PlayerId == 1;
    }

    public override void SetInvisible(GLPlayer player)
    {
        // The base class applies the effect locally and other clients mirror it by player id.
        base.SetInvisible(player);
        photonView.RPC("RPCSetInvisible", PhotonTargets.Others, player.PlayerId);
    }
    public override void UnsetInvisible(GLPlayer player)
    {
        base.UnsetInvisible(player);
        photonView.RPC("RPCUnsetInvisible", PhotonTargets.Others, player.PlayerId);
    }

    public override void SetUntouchable(GLPlayer player)
    {
        base.SetUntouchable(player);
        photonView.RPC("RPCSetUntouchable", PhotonTargets.Others, player.PlayerId);
    }

    public override void UnsetUntouchable(GLPlayer player)
    {
        base.UnsetUntouchable(player);
        photonView.RPC("RPCUnsetUntouchable", PhotonTargets.Others, player.PlayerId);
    }

    public override void SetFireArms(GLPlayer player)
    {
        base.SetFireArms(player);
        photonView.RPC("RPCSetFireArms", PhotonTargets.Others, player.PlayerId);
    }

    public override void UnsetFireArms(GLPlayer player)
    {
        base.UnsetFireArms(player);
        photonView.RPC("RPCUnsetFireArms", PhotonTargets.Others, player.PlayerId);
    }

    public override void SetWind(GLPlayer player)
    {
        base.SetWind(player);
        photonView.RPC("RPCSetWind", PhotonTargets.Others, player.PlayerId);
    }

    public override void UnsetWind(GLPlayer player)
    {
        base.UnsetWind(player);
        photonView.RPC("RPCUnsetWind", PhotonTargets.Others, player.PlayerId);
    }

    public override void SetHeavy(GLPlayer player, bool others)
    {
        // With others set, the effect goes to every ragdoll except the player's own; the green
        // sound plays when that helps this client's player, red otherwise.
        if (others)
        {
            foreach (GameObject go in playersGameObjects.Values)
            {
                if (int.Parse(go.tag) != player.PlayerId)
                {
                    // Sent to All, but RPCSetHeavy returns unless it runs on the server, so only
                    // the server applies it.
                    photonView.RPC("RPCSetHeavy", PhotonTargets.All, int.Parse(go.tag));
                }
            }
            if (IsPlayerOfClient(player))
            {
                soundScript.PlayPowerUpGreenSound();
            }
            else
            {
                soundScript.PlayPowerUpRedSound();
            }
        }
        else
        {
            // Without others the player becomes heavy, which plays the red sound on the owner's
            // device.
            photonView.RPC("RPCSetHeavy", PhotonTargets.All, player.PlayerId);
            if (IsPlayerOfClient(player))
            {
                soundScript.PlayPowerUpRedSound();
            }
        }
    }

    public override void UnsetHeavy(GLPlayer player)
    {
        base.UnsetHeavy(player);
        photonView.RPC("RPCUnsetHeavy", PhotonTargets.Others, player.PlayerId);
    }

    public override void SetFlexible(GLPlayer player, bool others)
    {
        // Same targeting as SetHeavy, with the server-only handler, no base call and no sound.
        if (others)
        {
            foreach (GameObject go in playersGameObjects.Values)
            {
                if (int.Parse(go.tag) != player.PlayerId)
                {
                    photonView.RPC("RPCSetFlexible", PhotonTargets.All, int.Parse(go.tag));
                }
            }

        }
        else
        {
            photonView.RPC("RPCSetFlexible", PhotonTargets.All, player.PlayerId);
        }
    }

    public override void UnsetFlexible(GLPlayer player)
    {
        // Only other clients handle the unset; this method calls no base and no local handler.
        photonView.RPC("RPCUnsetFlexible", PhotonTargets.Others, player.PlayerId);
    }

    public override void SetBig(GLPlayer player, bool others)
    {
        // The base applies it locally; the RPC goes to Others only, where RPCSetBig also raises
        // the hit multiplier on the other ragdolls.
        base.SetBig(player, others);
        if (others)
        {
            foreach (GameObject go in playersGameObjects.Values)
            {
                if (int.Parse(go.tag) != player.PlayerId)
                {
                    photonView.RPC("RPCSetBig", PhotonTargets.Others, int.Parse(go.tag));
                }
            }

        }
        else
        {
            photonView.RPC("RPCSetBig", PhotonTargets.Others, player.PlayerId);
        }
    }

    public override void UnsetBig(GLPlayer player)
    {
        base.UnsetBig(player);
        photonView.RPC("RPCUnsetBig", PhotonTargets.Others, player.PlayerId);
    }

    public override void SetSmall(GLPlayer player, bool others)
    {
        // Sounds play only in the branch that shrinks the other players.
        base.SetSmall(player, others);
        if (others)
        {
            foreach (GameObject go in playersGameObjects.Values)
            {
                if (int.Parse(go.tag) != player.PlayerId)
                {
                    photonView.RPC("RPCSetSmall", PhotonTargets.Others, int.Parse(go.tag));
                }
            }
            if (IsPlayerOfClient(player))
            {
                soundScript.PlayPowerUpGreenSound();
            }
            else
            {
                soundScript.PlayPowerUpRedSound();
            }

        }
        else
        {
            photonView.RPC("RPCSetSmall", PhotonTargets.Others, player.PlayerId);
        }
    }

    public override void UnsetSmall(GLPlayer player)
    {
        base.UnsetSmall(player);
        photonView.RPC("RPCUnsetSmall", PhotonTargets.Others, player.PlayerId);
    }

    public override void AttackUpgrade(GLPlayer p)
    {
        // The level rises only in RPCAttackUpgrade on the other clients; this method does not
        // change it locally.
        photonView.RPC("RPCAttackUpgrade", PhotonTargets.Others, p.PlayerId);

    }

    public override void DefenseUpgrade(GLPlayer p)
    {
        photonView.RPC("RPCDefenseUpgrade", PhotonTargets.Others, p.PlayerId);

    }

    public override void KickUpgrade(GLPlayer p)
    {
        photonView.RPC("RPCKickUpgrade", PhotonTargets.Others, p.PlayerId);

    }

    public override void SetSwitchedControl(GLPlayer player, bool others)
    {
        // Same targeting as SetBig, sent only to Others; no unset is applied locally either.
        if (others)
        {
            foreach (GameObject go in playersGameObjects.Values)
            {
                if (int.Parse(go.tag) != player.PlayerId)
                {
                    photonView.RPC("RPCSetSwitchedControl", PhotonTargets.Others, int.Parse(go.tag));
                }
            }

        }
        else
        {
            photonView.RPC("RPCSetSwitchedControl", PhotonTargets.Others, player.PlayerId);
        }
    }

    public override void UnsetSwitchedControl(GLPlayer player)
    {
        photonView.RPC("RPCUnsetSwitchedControl", PhotonTargets.Others, player.PlayerId);
    }


    public override void UseTeleport(int teleportId, int playerId)
    {
        // Only the game server runs teleport logic, so positions change in one place.
        if (!IsGameServer()) { return; }
        base.UseTeleport(teleportId, playerId);

    }

    public override void EndTeleport(int teleportId, int playerId)
    {
        if (!IsGameServer()) { return; }
        base.EndTeleport(teleportId, playerId);

    }

    [PunRPC]
    public void RPCSetInvisible(int playerId)
    {
        GLPlayer p = null;
        players.TryGetValue(playerId, out p);
        GameObject go = null;
        playersGameObjects.TryGetValue(playerId, out go);
        go.SendMessage("SetInvisible");
        // An effect object from the CFX_SpawnSystem pool is placed at the player's position at z
        // -5.
        GameObject cfxobject = CFX_SpawnSystem.GetNextObject(invisibilityEffect, true);
        cfxobject.transform.position = new Vector3(p.Position.x, p.Position.y, -5);
    }

    [PunRPC]
    public void RPCUnsetInvisible(int playerId)
    {
        GameObject go = null;
        playersGameObjects.TryGetValue(playerId, out go);
        go.SendMessage("UnsetInvisible");
    }

    [PunRPC]
    public void RPCSetWind(int playerId)
    {
        GLPlayer p = null;
        players.TryGetValue(playerId, out p);
        GameObject go = null;
        playersGameObjects.TryGetValue(playerId, out go);
        go.SendMessage("SetWind");
    }

    [PunRPC]
    public void RPCUnsetWind(int playerId)
    {
        GameObject go = null;
        playersGameObjects.TryGetValue(playerId, out go);
        go.SendMessage("UnsetWind");
    }

    [PunRPC]
    public void RPCSetUntouchable(int playerId)
    {
        GLPlayer p = null;
        players.TryGetValue(playerId, out p);
        // The flag is set on the GLPlayer as well as on the ragdoll, so both stay in step.
        p.untouchable = true;
        GameObject go = null;
        playersGameObjects.TryGetValue(playerId, out go);
        go.SendMessage("SetUntouchable");
    }

    [PunRPC]
    public void RPCUnsetUntouchable(int playerId)
    {
        GLPlayer p = null;
        players.TryGetValue(playerId, out p);
        p.untouchable = false;
        GameObject go = null;
        playersGameObjects.TryGetValue(playerId, out go);
        go.SendMessage("UnsetUntouchable");
    }

    [PunRPC]
    public void RPCSetFireArms(int playerId)
    {
        GLPlayer p = null;
        players.TryGetValue(playerId, out p);
        p.FireArms = true;
        GameObject go = null;
        playersGameObjects.TryGetValue(playerId, out go);
        go.SendMessage("SetFireArms");
    }

    [PunRPC]
    public void RPCUnsetFireArms(int playerId)
    {
        GLPlayer p = null;
        players.TryGetValue(playerId, out p);
        p.FireArms = false;
        GameObject go = null;
        playersGameObjects.TryGetValue(playerId, out go);
        go.SendMessage("UnsetFireArms");
    }

    [PunRPC]
    public void RPCDefenseHit(Vector2 position)
    {

        // base.DefenseHit calls the base implementation, not this class's override, so handling
        // the RPC does not send it again.
        base.DefenseHit(position);
    }

    [PunRPC]
    public void RPCOutgoingHit(int playerId, Vector2 position, bool kick)
    {
        base.OutgoingHit(playerId, position, kick);
    }

    [PunRPC]
    public void RPCIncommingHit(int playerId, Vector2 position, bool kick)
    {
        base.IncommingHit(playerId, position, kick);
    }

    [PunRPC]
    public void RPCSetHeavy(int playerId)
    {
        // Heavy changes physics, so only the server applies it.
        if (!IsGameServer()) { return; }
        GameObject go = null;
        playersGameObjects.TryGetValue(playerId, out go);
        go.SendMessage("SetHeavy");
    }

    [PunRPC]
    public void RPCSetFlexible(int playerId)
    {
        if (!IsGameServer()) { return; }
        GameObject go = null;
        playersGameObjects.TryGetValue(playerId, out go);
        go.SendMessage("SetFlexible");
    }

    [PunRPC]
    public void RPCSetBig(int playerId)
    {
        GameObject go = null;
        playersGameObjects.TryGetValue(playerId, out go);
        go.SendMessage("SetBig");
        // While one player is big, each other ragdoll gets a hit multiplier of 3 on all its
        // children; RPCUnsetBig sets it back to 1.
        foreach (GameObject opp in playersGameObjects.Values)
        {
            if (int.Parse(opp.tag) != playerId)
            {
                opp.BroadcastMessage("SetHitMultiplier", 3);
            }
        }
    }

    [PunRPC]
    public void RPCUnsetBig(int playerId)
    {
        GameObject go = null;
        playersGameObjects.TryGetValue(playerId, out go);
        go.SendMessage("UnsetBig");
        foreach (GameObject opp in playersGameObjects.Values)
        {
            if (int.Parse(opp.tag) != playerId)
            {
                opp.BroadcastMessage("SetHitMultiplier", 1);
            }
        }
    }

    [PunRPC]
    public void RPCSetSmall(int playerId)
    {
        GameObject go = null;
        playersGameObjects.TryGetValue(playerId, out go);
        go.SendMessage("SetSmall");
    }

    [PunRPC]
    public void RPCUnsetSmall(int playerId)
    {
        GameObject go = null;
        playersGameObjects.TryGetValue(playerId, out go);
        go.SendMessage("UnsetSmall");
    }

    [PunRPC]
    public void RPCSetSwitchedControl(int playerId)
    {
        GameObject go = null;
        playersGameObjects.TryGetValue(playerId, out go);
        go.SendMessage("SetSwitchedControl");
    }

    [PunRPC]
    public void RPCAttackUpgrade(int playerId)
    {
        GLPlayer p = null;
        players.TryGetValue(playerId, out p);
        // The player's level rises on every device that runs this, but the sound and text appear
        // only where the upgraded player belongs to the client.
        p.HitLvlPowerUp++;
        if (IsPlayerOfClient(p))
        {
            soundScript.PlayPowerUpGreenSound();
            GameObject go = null;
            playersGameObjects.TryGetValue(player.PlayerId, out go);
            // The text reads, for example, "+ 2 " followed by the localized strength word when
            // HitLvlPowerUp is 2.
            go.SendMessage("ShowPowerUpInfo", "+ " + player.HitLvlPowerUp + " " + lang.GetString("strength"));
        }
    }

    [PunRPC]
    public void RPCDefenseUpgrade(int playerId)
    {
        GLPlayer p = null;
        players.TryGetValue(playerId, out p);
        p.DefenseLvlPowerUp++;
        if (IsPlayerOfClient(p))
        {
            soundScript.PlayPowerUpGreenSound();
            GameObject go = null;
            playersGameObjects.TryGetValue(player.PlayerId, out go);
            go.SendMessage("ShowPowerUpInfo", "+ " + player.DefenseLvlPowerUp + " " + lang.GetString("endurance"));
        }
    }

    [PunRPC]
    public void RPCKickUpgrade(int playerId)
    {
        GLPlayer p = null;
        players.TryGetValue(playerId, out p);
        p.SpeedLvlPowerUp++;
        if (IsPlayerOfClient(p))
        {
            soundScript.PlayPowerUpGreenSound();
            GameObject go = null;
            playersGameObjects.TryGetValue(player.PlayerId, out go);
            go.SendMessage("ShowPowerUpInfo", "+ " + player.SpeedLvlPowerUp + " " + lang.GetString("kick"));
        }
    }

    public override void RecoverLife(GLPlayer player)
    {
        if (IsPlayerOfClient(player))
        {
            // Restores 20 percent of full life, capped at full: Life 90 of 100 gives min(110,
            // 100), so 100.
            player.Life = Mathf.Min(player.Life + 0.2f * player.LifeFull, player.LifeFull);
            GameObject go = null;
            playersGameObjects.TryGetValue(player.PlayerId, out go);
            go.SendMessage("LifeChanged", (1 - player.Life / player.LifeFull));
            soundScript.PlayPowerUpGreenSound();
            // Also syncs the new life to other clients through UpdatePlayerLife.
            UpdatePlayerLife(player.PlayerId, player.Life);
        }


    }

    public override void Recharge(GLPlayer player)
    {
        if (IsPlayerOfClient(player))
        {
            // Sets the kick timer that MakeKick resets to 0 and re-enables the special skill when
            // there is one.
            player.kickDeltaTime = 10;
            if (specialSkill != null)
            {
                specialSkill.Enabled = true;
            }
            soundScript.PlayPowerUpGreenSound();
        }

    }

    public override GameObject FirePowerBall(GLPlayer player)
    {
        // Only the server creates the power ball; other devices get a visual copy through the RPC,
        // and non-server callers get null.
        if (IsGameServer())
        {

            photonView.RPC("RPCPowerBallBlown", PhotonTargets.Others, player.Position.x, player.Position.y);
            // Instantiated locally rather than through Photon, which is why DestroyPowerBall uses
            // a plain Destroy.
            GameObject go = (GameObject)Instantiate(Resources.Load("PowerBall", typeof(GameObject)), player.Position, new Quaternion());

            GameObject playerGO = null;
            playersGameObjects.TryGetValue(player.PlayerId, out playerGO);
            playerGO.SendMessage("PowerBallBlown", go);
            return go;
        }
        return null;
    }

    public override GameObject FireElectricBall(GLPlayer player)
    {
        if (IsGameServer())
        {

            photonView.RPC("RPCElectricBall", PhotonTargets.Others, player.Position.x, player.Position.y);
            // Created through PhotonNetwork, so other clients receive the object itself and their
            // RPC handler only plays the sound.
            GameObject go = PhotonNetwork.Instantiate("ElectricBall2", player.Position, new Quaternion(), 0);
            go.SendMessage("SetPlayerId", player.PlayerId);

            soundScript.PlayElectricitySound();

            return go;
        }
        return null;
    }

    public override GameObject FirePoison(GLPlayer player)
    {
        if (IsGameServer())
        {

            photonView.RPC("RPCPoison", PhotonTargets.Others, player.Position.x, player.Position.y);
            GameObject go = (GameObject)Instantiate(Resources.Load("Poison", typeof(GameObject)), player.Position, new Quaternion());
            go.SendMessage("SetPlayerId", player.PlayerId);

            return go;
        }
        return null;
    }

    public override GameObject FireBolt(GLPlayer player)
    {
        if (IsGameServer())
        {

            // The bolt starts at the bottom boundary, y minus half of BoundariesHeight, at the
            // player's x and z 8.
            photonView.RPC("RPCBolt", PhotonTargets.Others, player.Position.x, -BoundariesHeight / 2);
            GameObject go = (GameObject)Instantiate(Resources.Load("Bolt", typeof(GameObject)), new Vector3(player.Position.x, -BoundariesHeight / 2, 8), new Quaternion());
            go.SendMessage("SetPlayerId", player.PlayerId);

            return go;
        }
        return null;
    }

    [PunRPC]
    public void RPCPowerBallBlown(float x, float y)
    {
        soundScript.PlayPowerBallSound();
        Instantiate(Resources.Load("PowerBall", typeof(GameObject)), new Vector2(x, y), new Quaternion());
    }

    [PunRPC]
    public void RPCPoison(float x, float y)
    {
        soundScript.PlayPoisonSound();
        Instantiate(Resources.Load("Poison", typeof(GameObject)), new Vector2(x, y), new Quaternion());
    }

    [PunRPC]
    public void RPCBolt(float x, float y)
    {
        soundScript.PlayBoltSound();
        Instantiate(Resources.Load("Bolt", typeof(GameObject)), new Vector3(x, y, 8), new Quaternion());
    }

    [PunRPC]
    public void RPCElectricBall(float x, float y)
    {
        // Only sound, since the electric ball arrives on this device through Photon instantiation.
        soundScript.PlayElectricitySound();

    }

    public override void DestroyPowerBall(GameObject powerBall)
    {
        // Power balls are plain local instances, so a local Destroy is enough.
        Destroy(powerBall);
    }

    /// <summary>
    /// Contains drawing gui for multiplayer game
    /// </summary>
    public override void OnGUI()
    {
        base.OnGUI();
        // The ready window stays visible for as long as the match is LOADING.
        if (state == GameState.LOADING)
        {
            readyWindow.Showing = true;
        }

        // A ping warning box appears only while the current ping is above the configured
        // RoomCreateLimit.
        if (PhotonNetwork.GetPing() > PreferencesManager.Conf.RoomCreateLimit)
        {
            GUI.color = new Color(0, 0, 0, 0.5f);
            GUI.DrawTexture(new Rect(0, 55 * ratio, 100 * ratio, 45 * ratio), rectTexture);
            GUI.color = new Color(1, 1, 1, 1);

            GUI.color = new Color(1, 0.3f, 0, 1);
            GUI.Label(new Rect(0 * ratio, 55 * ratio, 100 * ratio, 45 * ratio), new GUIContent(lang.GetString("ping") + ": " + PhotonNetwork.GetPing()), Styles.Instance.emptyBigWhiteStyle);
            GUI.color = new Color(1, 1, 0, 1f);
        }
        // The error window is drawn only when it exists and is flagged as showing.
        if (errorWindow != null && errorWindow.Showing)
        {
            errorWindow.drawOnGUI();
        }
    }

    /// <summary>
    /// Handles connection loss
    /// </summary>
    public override void Update()
    {
        base.Update();
        // Estimates the peer's current timestamp in milliseconds: with firstTimestamp 1000000 and
        // 12.3 s since load this gives 1012300; a last receive at 1009000 makes diff 3300.
        int currentTimestamp = Mathf.RoundToInt(Time.timeSinceLevelLoad * 1000) + firstTimestamp;
        int diff = Mathf.Abs(currentTimestamp - PhotonNetwork.networkingPeer.TimestampOfLastSocketReceive);
        // The send timer only advances while loading, ready or playing, so no alive messages are
        // sent after the match ends.
        if (state == GameState.PLAYING || state == GameState.READY || state == GameState.LOADING)
        {
            lastAliveInfoSent += Time.deltaTime;
        }

        // An alive message goes out every half second.
        if (lastAliveInfoSent >= 0.5)
        {
            lastAliveInfoSent = 0;
            photonView.RPC("RPCAliveInfo", PhotonTargets.Others, player.PlayerId);
        }

        foreach (GLPlayer opp in opponents.Values)
        {
            if (state == GameState.PLAYING || state == GameState.READY || state == GameState.LOADING)
            {
                opp.LastAliveInfoReceivedTime += Time.deltaTime;
            }
            // An opponent silent for more than 7 seconds ends the match.
            if (opp.LastAliveInfoReceivedTime > 7)
            {
                // If the internet is available and a socket packet arrived within 5 s, the local
                // link is fine, so the opponent is treated as gone; otherwise the local player is
                // finished as disconnected.
                if (InternetChecker.InternetAllowed() && diff < 5000)
                {
                    alivePlayers.Remove(opp.PlayerId);
                    RPCGameFinished(opp.PlayerId, false);
                }
                else
                {
                    RPCGameFinished(player.PlayerId, true);
                }
            }
        }

        // Closes the connection more than one second after finishing, in case the second finish
        // notice never arrives.
        if (state == GameState.FINISHED)
        {
            closingConnectionDelta += Time.deltaTime;
            if (closingConnectionDelta > 1)
            {
                CloseConnection();
            }
        }

        // Takes one ping sample per second of level time for the average reported at the end of
        // the match.
        if (Time.timeSinceLevelLoad > lastSecondPing + 1)
        {
            lastSecondPing = Time.timeSinceLevelLoad;
            pingCount++;
            pingSum += PhotonNetwork.GetPing();
        }
    }

    public override void ToxicFinished()
    {
        toxicPlayer = null;
        // The toxic ragdoll is destroyed on the network, and toxicDelta is reset so ToxicStart
        // waits again until it reaches 2.
        PhotonNetwork.Destroy(toxicPlayerObject);
        toxicDelta = 0;
    }

    public override void ToxicStart()
    {
        // Nothing spawns until toxicDelta reaches 2.
        if (toxicDelta < 2)
        {
            return;
        }
        // Only the server spawns it, only in tournament id 4, only while playing and only when
        // none exists.
        if (IsGameServer() && tournament.TournamentId == 4 && state == GameState.PLAYING && ToxicPlayer == null)
        {


            GLPlayer p = new GLPlayer(0, 2, 0, 10, -100, new Color(0f, 1f, 0), new Color(0f, 1f, 0), -1, 0, 0, 0, 0, "", Color.black);
            p.DifficultyLvl = 3;
            p.LifeFull = 10;
            p.Life = 10;
            p.LifeLast = 10;
            p.ControlEnabled = true;

            object[] playerInfo =
            {
                p.PlayerId,
                p.ColorFill.r,
                p.ColorFill.g,
                p.ColorFill.b,
                p.ColorOutline.r,
                p.ColorOutline.g,
                p.ColorOutline.b
            };
            GameObject go;
            // Spawned through Photon at (-7, -6, 9) so every client sees it.
            go = PhotonNetwork.Instantiate("RagdollPhotonToxic", new Vector3(- 7, -6f, 9f), Quaternion.identity, 0, playerInfo);
            go.tag = p.PlayerId + "";
            // The computer-controlled script is wired to the server's own ragdoll as its opponent.
            ComputerScript script = go.GetComponent<ComputerScript>();
            script.OpponentGameObject = playerGameObject;
            script.PlayerGameObject = go;
            script.Player = p;
            script.Opponent = Player;
            toxicPlayer = p;
            toxicPlayerObject = go;
        }
    }

    /// <summary>
    /// Takes rpc when opponent registers that player is alive, handles lost connection
    /// </summary>
    /// <param name="playerId"></param>
    [PunRPC]
    public void RPCAliveInfo(int playerId)
    {
        GLPlayer opp = null;
        opponents.TryGetValue(playerId, out opp);

        // Resets the silence timer that Update checks; playerId must be a key in opponents, or opp
        // stays null and this throws.
        opp.LastAliveInfoReceivedTime = 0;
    }


    public void OnApplicationPause(bool pauseStatus)
    {

        // Pausing the app counts as a disconnect loss for the local player before the connection
        // is dropped.
        if (pauseStatus)
        {
            RPCGameFinished(Player.PlayerId, true);
            PhotonNetwork.Disconnect();
        }
    }

    /// <summary>
    /// Disconnects from photon network and destroys all instantiated game objects if its game server
    /// </summary>
    public void CloseConnection()
    {

        // Returns if already DISCONNECTED, so repeated calls from Update or RPCGameFinished
        // disconnect only once.
        if (state == GameState.DISCONNECTED)
            return;

        state = GameState.DISCONNECTED;
        PhotonNetwork.Disconnect();
        // The server spawned the ragdolls, so it destroys them over the network.
        if (IsGameServer())
        {
            foreach (GameObject go in playersGameObjects.Values)
            {
                PhotonNetwork.Destroy(go);
            }
        }
    }



}
