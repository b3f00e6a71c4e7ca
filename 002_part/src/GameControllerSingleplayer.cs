/*
 * Runs a single-device match between the local player and computer-controlled fighters, in two
 * modes: a training match when no tournament progress object is passed in, and a tournament match
 * when one is. Awake reads its setup from ScreenManager.Args. Start builds the result and pause
 * windows, then either spawns the fighters at once or waits for the ready window to call Ready.
 * Power-up and special-skill calls look up the fighter's object in playersGameObjects by player id
 * and send it a named Unity message. GameFinished runs once: it fills the report, updates stored
 * progress and the player definition, saves, and shows the result window two seconds later.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GameControllerSingleplayer : GameController {

	//local variables
	private SingleplayerPauseWindow pauseWindow;

	/// <summary>
	/// Set by CloseGame before it calls GameFinished, so a quit match is reported as lost even if
	/// the player still has life.
	/// </summary>
	private bool aborted = false;
	// this function is called when script is attached to gameObject
	public override void Awake() {
		// set references
		player = (GLPlayer)ScreenManager.Args[1];
		report = new GameReport();
		players = (Dictionary<int, GLPlayer>)ScreenManager.Args[2];
		playersGameObjects = new Dictionary<int, GameObject>();
		levelName = (string)ScreenManager.Args[3];
		tournament = (GLTournament)ScreenManager.Args[4];
		// A shorter array leaves progress untouched, and the null check below then picks the
		// training-mode overall record.
		if (ScreenManager.Args.Length > 5) {
			progress = (MultiplayerTournamentProgress)ScreenManager.Args[5];
		}
		if (progress == null) {
			// The overall record is loaded in both modes, but GameFinished updates it only when
			// progress is set.
			overallProgress = PreferencesManager.LoadSingleplayerOverallProgress();
		} else {
			overallProgress = PreferencesManager.LoadMultiplayerOverallTournamentProgress();
		}
		globalRulesActive = true;

		// Each rule is checked on its own, so a tournament can disable any combination; a flag
		// whose rule is absent keeps its earlier value.
		foreach (GLTournament.TournamentRule rule in tournament.Rules) {
			if (rule == GLTournament.TournamentRule.NO_SPECIALS) {
				specialsDisabled = true;
			}
			if (rule == GLTournament.TournamentRule.NO_KICKS) {
				kicksDisabled = true;
			}
			if (rule == GLTournament.TournamentRule.NO_PUWER_UPS) {
				powerUpsDisabled = true;
			}
		}
		multiplayer = false;
	}

	// Use this for initialization
	public override void Start () {
		base.Start();

		// Windows are centred on screen. For example, with a width of 1920 and ratio 1, x = 960 -
		// 275 = 685, so the 550-wide window spans 685 to 1235. Note that 345/2 is integer
		// arithmetic and gives 172.
		wonWindow = new WonWindow(new Rect(Screen.width/2 - 275*ratio, Screen.height/2 - 345/2*ratio, 550*ratio, 345*ratio), this);
		// The last argument tells the lost window whether this is a training match.
		lostWindow = new LostWindow(new Rect(Screen.width/2 - 275*ratio, Screen.height/2 - 345/2*ratio, 550*ratio, 345*ratio), this, progress == null);
		pauseWindow = new SingleplayerPauseWindow(new Rect(Screen.width/2 - 140*ratio, Screen.height/2 - 145*ratio, 280*ratio, 290*ratio), this);

		// Tournament matches wait for the ready window before fighters are spawned. Training calls
		// Ready straight away, so the fighters exist from the start.
		if (progress != null) {
			readyWindow = new ReadyWindow(new Rect(Screen.width/2 - 140*ratio, Screen.height/2 - 345/2*ratio, 280*ratio, 345*ratio), player, opponent, this);
			readyWindow.Showing = true;
		} else {
            Ready();
		}
    }
	
	public override void GameStarted() {
		base.GameStarted();

		// Requires playerGameObject, which Ready spawns. The special-skill activator of its
		// SpecialSkillScript is cached here.
		SpecialSkillScript script = playerGameObject.GetComponent<SpecialSkillScript>();
		specialSkill = script.SpecialSkillActivator;
	}

	public override void RestartGame() {
		object[] args = new object[2];
		// For example, a TournamentId of 2 loads "GamePlayLevel2" with the opponent's difficulty
		// minus one and the tournament. No progress object is passed in this array.
		args[0] = opponent.DifficultyLvl - 1;
		args[1] = tournament;
		ScreenManager.LoadLevelWithLoadingScreenSingleplayer("GamePlayLevel"+tournament.TournamentId, args);
	}

	public override void Ready() {
		foreach(GLPlayer playeri in players.Values) {
			ongoingInstantiationPlayerId = playeri.PlayerId;
			if (playeri.PlayerId == 1) {
				// Player id 1 is the human; every other id gets a computer fighter. Spawn x = id*3
				// - count*1.5 - 1.5: with two players, id 1 lands at -1.5 and id 2 at 1.5, three
				// units apart.
				playerGameObject = (GameObject)Instantiate(Resources.Load("RagdollPhotonPlayer4", typeof(GameObject)), new Vector3(playeri.PlayerId * 3 - players.Count*1.5f - 1.5f, 0, 9), new Quaternion());
				// The tag holds the id as text. The power-up methods below parse it with int.Parse
				// to tell the acting fighter from the others.
				playerGameObject.tag = playeri.PlayerId.ToString();
				playerGameObject.SendMessage("SetPlayer", playeri);
				RagdollScript ragdollScript = playerGameObject.GetComponent<RagdollScript>();
				ragdollScript.PlayerId = playeri.PlayerId;
			} else {
				GameObject computerGameObject = (GameObject)Instantiate(Resources.Load("RagdollPhotonComputer4", typeof(GameObject)), new Vector3(playeri.PlayerId * 3 - players.Count*1.5f - 1.5f, 0, 9), new Quaternion());
				computerGameObject.tag = playeri.PlayerId.ToString();
				computerGameObject.SendMessage("SetPlayer", playeri);
				RagdollScript ragdollScript = computerGameObject.GetComponent<RagdollScript>();
				ragdollScript.PlayerId = playeri.PlayerId;
				// Each computer fighter is wired to target the human's object and player.
				ComputerScript computerScript = computerGameObject.GetComponent<ComputerScript>();
				computerScript.OpponentGameObject = playerGameObject;
				computerScript.PlayerGameObject = computerGameObject;
				computerScript.Player = playeri;
				computerScript.Opponent = Player;
			}
		}
		// Switching to PLAYING is what lets Back open the pause window and ToxicStart spawn.
		state = GameState.PLAYING;
    }

	public override void GameFinished(int playerId) {
        // Guards against a second run. CloseGame can call this after the match has already ended,
        // and that call then changes nothing.
        if (state == GameState.FINISHED) {
            return;
        }
        state = GameState.FINISHED;
		report.duration = Time.time - playingStartTime;
		// The match is won only when the human has life left and did not quit; otherwise
		// report.won is left as it was.
		if (player.Life > 0 && !aborted) {
			report.won = true;
		}
		// Ratios are stored as percentages, so 0.4 remaining becomes 40.
		report.healthRemaining = player.LifeRatioRemaining*100;
		report.opponentsHealthRemaining = opponent.LifeRatioRemaining*100;
		report.date = DateTime.Today.ToShortDateString();
		report.time = DateTime.Now.ToShortTimeString();
		if (progress != null) {
			report.opponentsName = opponent.Name;
			report.tournamentId = tournament.TournamentId;
			report.season = progress.tournamentPlayedTimes;

            // The tournament's own progress is updated here, and the overall record is updated
            // further down with a null tournament.
            UpdateTournamentProgress(progress, report, tournament);

            // Each tournament match uses one boost charge. When the count reaches zero, both
            // boosts are cleared.
            PreferencesManager.PlayerDefinition.boostRemaining--;
            if (PreferencesManager.PlayerDefinition.boostRemaining == 0) {
                PreferencesManager.PlayerDefinition.boostAttack = 0;
                PreferencesManager.PlayerDefinition.boostDefense = 0;
            }
            // Health cost is the lost share of life times ten, rounded: a fighter at full life
            // costs 0 and one at zero life costs 10.
            int healthSub = Mathf.RoundToInt((1.0f - Player.Life / Player.LifeFull) * 10.0f);
            PreferencesManager.PlayerDefinition.health -= healthSub;

            // Seconds elapsed since the fixed epoch in the code, stored as the time health was
            // last recovered.
            long unixSeconds = (long)(DateTime.UtcNow - new DateTime(2016, 1, 1)).TotalSeconds;
			PreferencesManager.PlayerDefinition.lastHealthRecovered = unixSeconds;

            UpdateTournamentProgress(overallProgress, report, null);
		}
		if (progress == null) {
			// A training win pays the opponent's difficulty in money and three times that in XP.
			// For example, difficulty 4 gives 4 money and 12 XP. A loss pays nothing.
			if (report.won) {
				reward = opponent.DifficultyLvl;
				PreferencesManager.PlayerDefinition.money = PreferencesManager.PlayerDefinition.money + reward;
                PreferencesManager.PlayerDefinition.moneyTotal += reward;
                xpPoints = reward * 3;
                PreferencesManager.PlayerDefinition.ptsXP += xpPoints;

				InfinarioController.Instance.ReportWonTrainingGame(opponent.DifficultyLvl, levelName, player.LifeRatioRemaining, !SpecialsDisabled, player.SpecialSkillId, !powerUpsDisabled);
			} else {
				InfinarioController.Instance.ReportLostTrainingGame(opponent.DifficultyLvl, levelName, opponent.LifeRatioRemaining, !SpecialsDisabled, player.SpecialSkillId, !powerUpsDisabled);
			}
		} else {

			if (report.won) {
                // In tournament mode money is paid only on a win, but XP below is granted win or
                // lose.
                reward = GLRewardCalculator.calculateReward(tournament.TournamentId, report.duration, player.LifeRatioRemaining, player.MaxCombo, player.Kicks);
                PreferencesManager.PlayerDefinition.money = PreferencesManager.PlayerDefinition.money + reward;
                PreferencesManager.PlayerDefinition.moneyTotal += reward;

                InfinarioController.Instance.ReportWonOfflineGame(levelName, player.Level, player.HitLvl, player.DefenseLvl, player.SpecialLvl, player.SpeedLvl, player.SpecialSkillId, opponent.Level, opponent.HitLvl, opponent.DefenseLvl, opponent.SpecialLvl, opponent.SpeedLvl, opponent.SpecialSkillId, player.LifeRatioRemaining, false);
			}

            // Damage sums the lost life ratio of every fighter except the human. For example,
            // opponents with 0.25 and 1.0 remaining give 0.75 + 0 = 0.75.
            damage = 0;
            foreach(GLPlayer playeri in players.Values) {
                if (playeri.PlayerId != player.PlayerId) {
                    damage = damage + (1 - playeri.LifeRatioRemaining);
                }
            }
            xpPoints = GLRewardCalculator.calculateXpPoints(tournament.TournamentId, report.duration, player.LifeRatioRemaining, damage, player.MaxCombo, player.Kicks);
            PreferencesManager.PlayerDefinition.ptsXP = PreferencesManager.PlayerDefinition.ptsXP + xpPoints;

			if (!report.won) {
				InfinarioController.Instance.ReportLostOfflineGame(levelName, player.Level, player.HitLvl, player.DefenseLvl, player.SpecialLvl, player.SpeedLvl, player.SpecialSkillId, opponent.Level, opponent.HitLvl, opponent.DefenseLvl, opponent.SpecialLvl, opponent.SpeedLvl, opponent.SpecialSkillId, player.LifeRatioRemaining, false);
			}
		}
        // One save covers every change above in both modes.
        PreferencesManager.SavePlayerDefinition();

		if (report.won) {
			GUIController.Instance.ShowWonLabel();
            soundScript.PlayWonSound();
			// Invoke looks the method up by this string after two seconds, so the label and sound
			// play before the window appears.
			Invoke("ShowWonWindow", 2.0f);
		} else {
			GUIController.Instance.ShowLostLabel();
            soundScript.PlayLostSound();
            Invoke("ShowLostWindow", 2.0f);
		}
    }

	/// <summary>
	/// In tournament mode the match is ended as aborted before leaving, so it counts as a loss.
	/// Training leaves without calling GameFinished.
	/// </summary>
	public override void CloseGame() {
		aborted = true;
		if (progress != null) {
			GameFinished(player.PlayerId);
		}
		if (progress == null) {
			// The menu argument encodes mode and outcome: 2 and 3 are a training win and loss, 4
			// and 5 a tournament win and loss.
			if (report.won) {
				object[] args1 = new object[1];
				args1[0] = 2;
				ScreenManager.LoadLevel("Menu", args1);
			} else {
				object[] args1 = new object[1];
				args1[0] = 3;
				ScreenManager.LoadLevel("Menu", args1);
			}
		} else {
			if (report.won) {
				object[] args1 = new object[1];
				args1[0] = 4;
				ScreenManager.LoadLevel("Menu", args1);
			} else {
				object[] args1 = new object[1];
				args1[0] = 5;
				ScreenManager.LoadLevel("Menu", args1);
			}
		}
	}

	public override void IncommingHit(int playerId, Vector2 position, bool kick) {
		base.IncommingHit(playerId, position, kick);
		GameObject gameObject = null;
		// Hits on player 1 are not forwarded. Ids with no registered object are skipped, because
		// the lookup leaves gameObject null.
		playersGameObjects.TryGetValue(playerId, out gameObject);
		if ((playerId != 1) && (gameObject != null)) {
			gameObject.SendMessage("IncommingHit");
		}
	}

	public override void OutgoingHit(int playerId, Vector2 position, bool kick) {
		base.OutgoingHit(playerId, position, kick);
		GameObject gameObject = null;
		playersGameObjects.TryGetValue(playerId, out gameObject);
		if ((playerId != 1) && (gameObject != null)) {
			gameObject.SendMessage("OutgoingHit");
		}
	}
	
	public override void MakeKickClockwise(GLPlayer player) {
		// A kick needs a charged kick. Resetting kickDeltaTime starts the charge over. The object
		// lookup below has no null check, so the player's object must be registered.
		if (!player.isKickCharged()) {
			return;
		}
		player.kickDeltaTime = 0f;
		player.IsKicking = true;
		if (player.ControlEnabled) {
			GameObject gameObject = null;
			playersGameObjects.TryGetValue(player.PlayerId, out gameObject);
			gameObject.SendMessage("MakeKickClockwise");
			soundScript.PlayKickSound();
		}
	}

	public override void MakeKickCounterClockwise(GLPlayer player) {
		if (!player.isKickCharged()) {
			return;
		}
		player.kickDeltaTime = 0f;
		player.IsKicking = true;
		if (player.ControlEnabled) {
			GameObject gameObject = null;
			playersGameObjects.TryGetValue(player.PlayerId, out gameObject);
			gameObject.SendMessage("MakeKickCounterClockwise");
			soundScript.PlayKickSound();
		}
	}

	public override void FireSpecialSkill() {
		if (player.ControlEnabled) {
			playerGameObject.SendMessage("FireSpecialSkill");
		}
	}

	public override void RecoverLife(GLPlayer player) {
		// Adds 20% of full life, capped at full. For example, 90 of 100 gives min(110, 100) = 100,
		// and the message then carries a lost share of 0.
		player.Life = Mathf.Min(player.Life + 0.2f*player.LifeFull, player.LifeFull);
		GameObject gameObject = null;
		playersGameObjects.TryGetValue(player.PlayerId, out gameObject);
		gameObject.SendMessage("LifeChanged", 1 - player.Life / player.LifeFull);

		if (IsPlayerOfClient(player)) {
			soundScript.PlayPowerUpGreenSound();
		}
	}

    public override void Recharge(GLPlayer player) {
        // Sets the kick timer to 10 and tells the fighter's object to show the recharge.
        player.kickDeltaTime = 10f;

        if (IsPlayerOfClient(player)) {
            soundScript.PlayPowerUpGreenSound();
        }
        GameObject gameObject = null;
        playersGameObjects.TryGetValue(player.PlayerId, out gameObject);
        gameObject.SendMessage("Recharge");
    }

    public override void SetHeavy(GLPlayer player, bool others) {
		// With others set, every fighter except the actor turns heavy and the sound is green for
		// the client's own pick-up, red otherwise. Without it, only the actor turns heavy and the
		// client hears red.
		if (others) {
			foreach (GameObject gameObjecti in playersGameObjects.Values) {
				if (int.Parse(gameObjecti.tag) != player.PlayerId) {
					gameObjecti.SendMessage("SetHeavy");
				}
			}
			if (IsPlayerOfClient(player)) {
				soundScript.PlayPowerUpGreenSound();
			} else {
				soundScript.PlayPowerUpRedSound();
			}
		} else {
			GameObject gameObject = null;
			playersGameObjects.TryGetValue(player.PlayerId, out gameObject);
			gameObject.SendMessage("SetHeavy");
			if (IsPlayerOfClient(player)) {
				soundScript.PlayPowerUpRedSound();
			}
		}
	}

	public override void SetFlexible(GLPlayer player, bool others) {
		// Same pattern as SetHeavy, with the flexible message.
		if (others) {
			foreach (GameObject gameObjecti in playersGameObjects.Values) {
				if (int.Parse(gameObjecti.tag) != player.PlayerId) {
					gameObjecti.SendMessage("SetFlexible");
				}
			}
			if (IsPlayerOfClient(player)) {
				soundScript.PlayPowerUpGreenSound();
			} else {
				soundScript.PlayPowerUpRedSound();
			}
		} else {
			GameObject gameObject = null;
			playersGameObjects.TryGetValue(player.PlayerId, out gameObject);
			gameObject.SendMessage("SetFlexible");
			if (IsPlayerOfClient(player)) {
				soundScript.PlayPowerUpRedSound();
			}
        }
	}
	
	public override void SetBig(GLPlayer player, bool others) {
		if (others) {
			foreach (GameObject gameObjecti in playersGameObjects.Values) {
				if (int.Parse(gameObjecti.tag) != player.PlayerId) {
					gameObjecti.SendMessage("SetBig");
				}
			}
		} else {
			GameObject gameObject = null;
			playersGameObjects.TryGetValue(player.PlayerId, out gameObject);
			gameObject.SendMessage("SetBig");
			// While the actor is big, every other fighter's hierarchy receives a hit multiplier of
			// 3. UnsetBig sets it back to 1. This method plays no sound.
			foreach (GameObject gameObjecti in playersGameObjects.Values) {
				if (int.Parse(gameObjecti.tag) != player.PlayerId) {
					gameObjecti.BroadcastMessage("SetHitMultiplier", 3);
				}
			}
		}
	}
	
	public override void SetSmall(GLPlayer player, bool others) {
		// Same targeting as SetHeavy; the self case plays no sound.
		if (others) {
			foreach (GameObject gameObjecti in playersGameObjects.Values) {
				if (int.Parse(gameObjecti.tag) != player.PlayerId) {
					gameObjecti.SendMessage("SetSmall");
				}
			}
			if (IsPlayerOfClient(player)) {
				soundScript.PlayPowerUpGreenSound();
			} else {
				soundScript.PlayPowerUpRedSound();
			}
		} else {
			GameObject gameObject = null;
			playersGameObjects.TryGetValue(player.PlayerId, out gameObject);
			gameObject.SendMessage("SetSmall");
		}
	}
	
	public override void UnsetBig(GLPlayer player) {
		GameObject gameObject = null;
		playersGameObjects.TryGetValue(player.PlayerId, out gameObject);
		gameObject.SendMessage("UnsetBig");
		foreach (GameObject gameObjecti in playersGameObjects.Values) {
			if (int.Parse(gameObjecti.tag) != player.PlayerId) {
				gameObjecti.BroadcastMessage("SetHitMultiplier", 1);
			}
		}
	}
	
	public override void AttackUpgrade(GLPlayer player) {
        // Each pick-up raises the level by one and the pop-up shows the new total. For example, a
        // second pick-up shows "+ 2" followed by the localized strength text. Only the client's
        // own fighter gets the sound and pop-up.
        player.HitLvlPowerUp++;
        if (IsPlayerOfClient(player)) {
			soundScript.PlayPowerUpGreenSound();
			GameObject gameObject = null;
			playersGameObjects.TryGetValue(player.PlayerId, out gameObject);
			gameObject.SendMessage("ShowPowerUpInfo", "+ "+player.HitLvlPowerUp+" "+lang.GetString("strength"));
		}
	}
	
	public override void DefenseUpgrade(GLPlayer player) {
        player.DefenseLvlPowerUp++;
        if (IsPlayerOfClient(player)) {
			soundScript.PlayPowerUpGreenSound();
			GameObject gameObject = null;
			playersGameObjects.TryGetValue(player.PlayerId, out gameObject);
			gameObject.SendMessage("ShowPowerUpInfo", "+ "+player.DefenseLvlPowerUp+" "+lang.GetString("endurance"));
		}
	}
	
	public override void KickUpgrade(GLPlayer player) {
        player.SpeedLvlPowerUp++;
        if (IsPlayerOfClient(player)) {
			soundScript.PlayPowerUpGreenSound();
			GameObject gameObject = null;
			playersGameObjects.TryGetValue(player.PlayerId, out gameObject);
			gameObject.SendMessage("ShowPowerUpInfo", "+ "+player.SpeedLvlPowerUp+" "+lang.GetString("kick"));
		}
	}
	
	public override void SetSwitchedControl(GLPlayer player, bool others) {
		// With others set, every fighter except the actor gets switched controls; otherwise only
		// the actor does.
		if (others) {
			foreach (GameObject gameObjecti in playersGameObjects.Values) {
				if (int.Parse(gameObjecti.tag) != player.PlayerId) {
					gameObjecti.SendMessage("SetSwitchedControl");
				}
			}
		} else {
			GameObject gameObject = null;
			playersGameObjects.TryGetValue(player.PlayerId, out gameObject);
			gameObject.SendMessage("SetSwitchedControl");
		}
	}
	
	public override GameObject FirePowerBall(GLPlayer player) {
		// Spawned at the player's position. The owner's object is told about it, and the caller
		// keeps the returned object to pass to DestroyPowerBall.
		GameObject powerBall = (GameObject)Instantiate(Resources.Load("PowerBall", typeof(GameObject)), player.Position, new Quaternion());
		GameObject gameObject = null;
		playersGameObjects.TryGetValue(player.PlayerId, out gameObject);
		gameObject.SendMessage("PowerBallBlown", powerBall);
		return powerBall;
	}

	public override void DestroyPowerBall(GameObject powerBall) {
		Destroy(powerBall);
	}
	
	public override GameObject FireElectricBall(GLPlayer player) {
		GameObject powerBall = (GameObject)Instantiate(Resources.Load("ElectricBall2", typeof(GameObject)), player.Position, new Quaternion());
		// The ball is told its owner's id.
		powerBall.SendMessage("SetPlayerId", player.PlayerId);
		GameObject gameObject = null;
		playersGameObjects.TryGetValue(player.PlayerId, out gameObject);
		soundScript.PlayElectricitySound();
		return powerBall;
	}
	
	public override void DestroyElectricBall(GameObject powerBall) {
		Destroy(powerBall);
	}

	public override GameObject FireBolt(GLPlayer player) {
		// Spawned at the player's x, half the boundary height below the centre, at depth 8.
		GameObject bolt = (GameObject)Instantiate(Resources.Load("Bolt", typeof(GameObject)), new Vector3(player.Position.x, -BoundariesHeight/2, 8), new Quaternion());
		bolt.SendMessage("SetPlayerId", player.PlayerId);
		GameObject gameObject = null;
		playersGameObjects.TryGetValue(player.PlayerId, out gameObject);
		soundScript.PlayBoltSound();
		return bolt;
	}

	public override void DestroyBolt(GameObject bolt) {
		Destroy(bolt);
	}

	/// <summary>
	/// Same pattern as the electric ball, with the poison prefab and sound.
	/// </summary>
	public override GameObject FirePoison(GLPlayer player) {
		GameObject poison = (GameObject)Instantiate(Resources.Load("Poison", typeof(GameObject)), player.Position, new Quaternion());
		poison.SendMessage("SetPlayerId", player.PlayerId);
		GameObject gameObject = null;
		playersGameObjects.TryGetValue(player.PlayerId, out gameObject);
		soundScript.PlayPoisonSound();
		return poison;
	}

	public override void OnGUI() {
		base.OnGUI();
		// The pause window is drawn after the base GUI, so it appears on top.
		if (pauseWindow != null && pauseWindow.Showing) {
			pauseWindow.drawOnGUI();
		}
	}

	public override void Update() {
		base.Update();
		// Escape is checked every frame after the base update.
		Back();
	}

	public override void ToxicFinished() {
		toxicPlayer = null;
		Destroy(toxicPlayerObject);
        // Resetting toxicDelta keeps ToxicStart inactive until it reaches 2 again.
        toxicDelta = 0;
	}
	
	public override void ToxicStart() {
        if (toxicDelta < 2) {
            return;
        }
		// Only in tournament 4, while playing and with no toxic fighter present, a single computer
		// fighter is spawned at (-7, -6, 9) with 10 life and difficulty 3, targeting the human. It
		// is not added to players.
		if (tournament.TournamentId == 4 && state == GameState.PLAYING && ToxicPlayer == null) {
			GLPlayer playeri = new GLPlayer(0, 2, 0, 10, -100, new Color(0,1,0), new Color(0,1,0), -1, 0, 0, 0, 0, string.Empty, Color.black);
			playeri.DifficultyLvl = 3;
			playeri.LifeFull = 10;
			playeri.Life = 10;
			playeri.LifeLast = 10;
			playeri.ControlEnabled = true;
			GameObject computerGameObject = (GameObject)Instantiate(Resources.Load("RagdollPhotonToxic", typeof(GameObject)), new Vector3(-7, -6, 9), new Quaternion());
			computerGameObject.tag = playeri.PlayerId.ToString();
			ComputerScript computerScript = computerGameObject.GetComponent<ComputerScript>();
			computerScript.OpponentGameObject = playerGameObject;
			computerScript.PlayerGameObject = computerGameObject;
			computerScript.Player = playeri;
			computerScript.Opponent = Player;
			this.toxicPlayer = playeri;
			this.toxicPlayerObject = computerGameObject;
		}
	}

	protected virtual void Back() {
		if (Input.GetKeyDown(KeyCode.Escape) && state == GameState.PLAYING) {
			state = GameState.PAUSED;
			// A time scale of 0 freezes time-based updates while the pause window is shown through
			// OnGUI.
			Time.timeScale = 0;
			pauseWindow.Showing = true;
		}
	}
}
