/*
 * Turns game, shop, popup, tournament and ad moments into Unity Analytics custom events, each sent
 * through Analytics.CustomEvent with a fixed event name and a small string-keyed dictionary of
 * parameters. Callers reach the class through the lazily created Instance property and call one
 * Report method per moment, with no required order and no state carried between calls. Several
 * methods share one event name and tell their cases apart through a "result" or "event" value, so
 * dashboards can split one event by that key. The offer report additionally builds an HTTP GET
 * request from player progress and starts it as a coroutine on the menu object.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

/// <summary>
/// Holds no instance fields, so every instance behaves the same; the static field only backs the
/// shared accessor.
/// </summary>
public class InfinarioController {
    /// <summary>
    /// Stays null until Instance is first read, then keeps that one object for the life of the app
    /// domain.
    /// </summary>
    protected static InfinarioController instance = null;

    public InfinarioController() {
    }

    /// <summary>
    /// Creates the controller on first access and returns the same object afterwards; the public
    /// constructor still lets other code create separate instances beside it.
    /// </summary>
    public static InfinarioController Instance {
        get {
            if (instance == null) {
                instance = new InfinarioController();
            }

            return instance;
        }
    }

    public void Initialize () {
    }

    /// <summary>
    /// Sends a won training match with a star rating derived from remaining health, where health is
    /// expected as a fraction from 0 to 1.
    /// </summary>
    public void ReportWonTrainingGame(int difficulty, string level, float health, bool specials, int specialId, bool powerups)
    {
        int stars = 1;

        // Strict comparisons set the bands: health 0.8 gives 3 stars, 0.5 gives 2, and exactly
        // 0.66 or 0.33 falls to the lower band, giving 2 and 1.
        if (health > 0.66f)
        {
            stars = 3;
        }
        else if (health > 0.33f)
        {
            stars = 2;
        }
        else
        {
            stars = 1;
        }


        // The finally block is empty and there is no catch, so an exception thrown while building
        // or sending the event still reaches the caller.
        try
        {
            // Health goes out as a rounded percentage, so 0.5 is sent as 50; Mathf.RoundToInt
            // sends a value ending in .5 to the even integer.
            Analytics.CustomEvent("match_training",
                new Dictionary<string, object>
                {
                    {"result", "won"},
                    {"difficulty", difficulty},
                    {"level", level},
                    {"health", Mathf.RoundToInt(health*100)},
                    {"stars", stars},
                    {"specials", specials},
                    {"special_id", specialId},
                    {"powerups", powerups}            
                }
            );
        }
        finally
        {
        }
    }

    /// <summary>
    /// Mirrors the won training report under the same event name, so both outcomes can be compared
    /// through the "result" key.
    /// </summary>
    public void ReportLostTrainingGame(int difficulty, string level, float health, bool specials, int specialId, bool powerups)
    {
        try
        {
            // Stars are sent here as the string "0", while the won report sends an integer, so
            // anything reading the "stars" value sees two types.
            Analytics.CustomEvent("match_training",
                new Dictionary<string, object>
                {
                    {"result", "lost"},
                    {"difficulty", difficulty},
                    {"level", level},
                    {"health", Mathf.RoundToInt(health*100)},
                    {"stars", "0"},
                    {"specials", specials},
                    {"special_id", specialId},
                    {"powerups", powerups}            
                }
            );
        }
        finally
        {
        }
    }


    /// <summary>
    /// Shares its parameter list with the other online, offline and friend match reports, so
    /// callers can pass the same values whichever mode was played.
    /// </summary>
    public void ReportWonOnlineGame(string level, int pl_lvl, int pl_offense, int pl_defense, int pl_special, int pl_kick, int pl_special_id,
                                                  int opp_lvl, int opp_offense, int opp_defense, int opp_special, int opp_kick, int opp_special_id,
                                                  float health, bool counterfeit)
    {
        int stars = 1;

        if (health > 0.66f)
        {
            stars = 3;
        }
        else if (health > 0.33f)
        {
            stars = 2;
        }
        else
        {
            stars = 1;
        }


        try
        {
            // The online event carries the level, both sides' levels and special ids, and health
            // as a rounded percentage, for example 0.25 sent as 25.
            Analytics.CustomEvent("match_online",
                new Dictionary<string, object>
                {
                    {"result", "won"},
                    {"level", level},
                    {"player_level", pl_lvl},
                    {"player_special_id", pl_special_id},
                    {"opponent_level", opp_lvl},
                    {"opponent_special_id", opp_special_id},
                    {"health", Mathf.RoundToInt(health*100)}
                }
            );
        }
        finally
        {
        }
    }

    /// <summary>
    /// Sends the lost counterpart of the online match event with the same keys as the won report,
    /// differing only in "result".
    /// </summary>
    public void ReportLostOnlineGame(string level, int pl_lvl, int pl_offense, int pl_defense, int pl_special, int pl_kick, int pl_special_id,
                                                   int opp_lvl, int opp_offense, int opp_defense, int opp_special, int opp_kick, int opp_special_id,
                                                   float health, bool counterfeit)
    {
        try
        {
            // No stars key is sent for online results, won or lost, so online events have the same
            // key set either way.
            Analytics.CustomEvent("match_online",
                new Dictionary<string, object>
                {
                    {"result", "lost"},
                    {"level", level},
                    {"player_level", pl_lvl},
                    {"player_special_id", pl_special_id},
                    {"opponent_level", opp_lvl},
                    {"opponent_special_id", opp_special_id},
                    {"health", Mathf.RoundToInt(health*100)}
                }
            );
        }
        finally
        {
        }
    }

    /// <summary>
    /// Reports a won offline match with the same shape as the online report but under its own event
    /// name, keeping the two modes apart.
    /// </summary>
    public void ReportWonOfflineGame(string level, int pl_lvl, int pl_offense, int pl_defense, int pl_special, int pl_kick, int pl_special_id,
                                                   int opp_lvl, int opp_offense, int opp_defense, int opp_special, int opp_kick, int opp_special_id,
                                                   float health, bool counterfeit)
    {
        int stars = 1;

        if (health > 0.66f)
        {
            stars = 3;
        }
        else if (health > 0.33f)
        {
            stars = 2;
        }
        else
        {
            stars = 1;
        }


        try
        {
            // Health is multiplied by 100 and rounded before sending, so a fraction of 0.9 is sent
            // as 90.
            Analytics.CustomEvent("match_offline",
                new Dictionary<string, object>
                {
                    {"result", "won"},
                    {"level", level},
                    {"player_level", pl_lvl},
                    {"player_special_id", pl_special_id},
                    {"opponent_level", opp_lvl},
                    {"opponent_special_id", opp_special_id},                         
                    {"health", Mathf.RoundToInt(health*100)}
                }
            );
        }
        finally
        {
        }
    }

    /// <summary>
    /// Sends the lost offline match under the same event name as the won report, differing only in
    /// "result".
    /// </summary>
    public void ReportLostOfflineGame(string level, int pl_lvl, int pl_offense, int pl_defense, int pl_special, int pl_kick, int pl_special_id,
                                                 int opp_lvl, int opp_offense, int opp_defense, int opp_special, int opp_kick, int opp_special_id,
                                                 float health, bool counterfeit)
    {
        try
        {
            Analytics.CustomEvent("match_offline",
                new Dictionary<string, object>
                {
                    {"result", "lost"},
                    {"level", level},
                    {"player_level", pl_lvl},
                    {"player_special_id", pl_special_id},
                    {"opponent_level", opp_lvl},
                    {"opponent_special_id", opp_special_id},                                     
                    {"health", Mathf.RoundToInt(health*100)}
                }
            );
        }
        finally
        {
        }
    }


    /// <summary>
    /// Reports a won friend match; unlike the online and offline reports it also sends the
    /// counterfeit flag and a star rating.
    /// </summary>
    public void ReportWonFriendGame(string level, int pl_lvl, int pl_offense, int pl_defense, int pl_special, int pl_kick, int pl_special_id,
                                                  int opp_lvl, int opp_offense, int opp_defense, int opp_special, int opp_kick, int opp_special_id,
                                                  float health, bool counterfeit, bool direct)
    {
        int stars = 1;

        // Same banding as the training report: 0.7 gives 3 stars, 0.4 gives 2, and 0.2 gives 1.
        if (health > 0.66f)
        {
            stars = 3;
        }
        else if (health > 0.33f)
        {
            stars = 2;
        }
        else
        {
            stars = 1;
        }


        try
        {
            // Health and stars are both derived from the same fraction, so 0.7 is sent as health
            // 70 with 3 stars.
            Analytics.CustomEvent("match_friend",
                new Dictionary<string, object>
                {
                    {"result", "won"},
                    {"level", level},
                    {"player_level", pl_lvl},
                    {"player_special_id", pl_special_id},
                    {"opponent_level", opp_lvl},
                    {"opponent_special_id", opp_special_id},  
                    {"counterfeit", counterfeit},                                           
                    {"health", Mathf.RoundToInt(health*100)},
                    {"stars", stars}
                }
            );
        }
        finally
        {
        }
    }

    /// <summary>
    /// Sends the lost friend match, sending stars as the string "0" as the lost training report
    /// does.
    /// </summary>
    public void ReportLostFriendGame(string level, int pl_lvl, int pl_offense, int pl_defense, int pl_special, int pl_kick, int pl_special_id,
                                                 int opp_lvl, int opp_offense, int opp_defense, int opp_special, int opp_kick, int opp_special_id,
                                                 float health, bool counterfeit, bool direct)
    {
        try
        {
            // Keeps the same keys as the won friend event so the two outcomes line up under
            // "result".
            Analytics.CustomEvent("match_friend",
                new Dictionary<string, object>
                {
                    {"result", "lost"},
                    {"level", level},
                    {"player_level", pl_lvl},
                    {"player_special_id", pl_special_id},
                    {"opponent_level", opp_lvl},
                    {"opponent_special_id", opp_special_id},     
                    {"counterfeit", counterfeit},                                      
                    {"health", Mathf.RoundToInt(health*100)},
                    {"stars", "0"}
                }
            );
        }
        finally
        {
        }
    }

    /// <summary>
    /// Marks the start of an online match with an event that has no parameters; only the event name
    /// matters.
    /// </summary>
    public void ReportStartedOnlineGame()
    {
        try
        {
            Analytics.CustomEvent("match_online_started", new Dictionary<string, object>());
        }
        finally
        {
        }
    }

    /// <summary>
    /// Sends a parameterless event when a direct friend match begins, separate from the friend
    /// match result events.
    /// </summary>
    public void ReportStartedDirectFriend()
    {
        try
        {
            Analytics.CustomEvent("direct_friend_started", new Dictionary<string, object>());
        }
        finally
        {
        }
    }

    /// <summary>
    /// Sends a parameterless event when an offline match begins, pairing with the offline result
    /// events.
    /// </summary>
    public void ReportStartedOfflineGame()
    {
        try
        {
            Analytics.CustomEvent("match_offline_started", new Dictionary<string, object>());
        }
        finally
        {
        }
    }

    /// <summary>
    /// The four invitation reports all use the "invitations" event name and differ only in the
    /// "event" value: sent, accepted, declined or error.
    /// </summary>
    public void ReportInvitationSentGame()
    {
        try
        {
            Analytics.CustomEvent("invitations", new Dictionary<string, object>() { { "event", "sent" } });
        }
        finally {}
    }

    public void ReportInvitationAcceptedGame()
    {
        try
        {
            Analytics.CustomEvent("invitations", new Dictionary<string, object>() { { "event", "accepted" } });
        }
        finally { }
    }

    public void ReportInvitationDeclinedGame()
    {
        try
        {
            Analytics.CustomEvent("invitations", new Dictionary<string, object>() { { "event", "declined" } });
        }
        finally { }
    }

    public void ReportInvitationErrorGame()
    {
        try
        {
            Analytics.CustomEvent("invitations", new Dictionary<string, object>() { { "event", "error" } });
        }
        finally { }
    }

    /// <summary>
    /// Passes the caller's reason string through unchanged as the only parameter of the cancel
    /// event.
    /// </summary>
    public void ReportCanceledOnlineGame(string reason)
    {
        try
        {
            Analytics.CustomEvent("match_online_canceled", new Dictionary<string, object>() { { "reason", reason } });
        }
        finally { }
    }

    /// <summary>
    /// Records an equipment purchase; the cost float is rounded to a whole number, so 149.6 is sent
    /// as 150.
    /// </summary>
    public void ReportBoughtEquipment(int equipmentId, string category, float cost, string currency)
    {
        try
        {
            Analytics.CustomEvent("equipment",
                new Dictionary<string, object>
                {
                    {"equipment_id", equipmentId},
                    {"category", category},
                    {"event", "buy"},
                    {"cost", Mathf.RoundToInt(cost)},
                    {"currency", currency}
                }
            );
        }
        finally { }
    }

    /// <summary>
    /// Uses the same "equipment" event and keys as the purchase report, filling cost with the
    /// string "0" and currency with an empty string, since wearing has no price.
    /// </summary>
    public void ReportWearEquipment(int equipmentId, string category)
    {
        try
        {
            Analytics.CustomEvent("equipment",
                new Dictionary<string, object>
                {
                    {"equipment_id", equipmentId},
                    {"category", category},
                    {"event", "wear"},
                    {"cost", "0"},
                    {"currency", string.Empty}
                }
            );
        }
        finally { }
    }

    /// <summary>
    /// Reports trying on equipment with the same placeholder cost and currency as the wear report,
    /// so all three equipment events have one key set.
    /// </summary>
    public void ReportTriedEquipment(int equipmentId, string category)
    {
        try
        {
            Analytics.CustomEvent("equipment",
                new Dictionary<string, object>
                {
                    {"equipment_id", equipmentId},
                    {"category", category},
                    {"event", "try"},
                    {"cost", "0"},
                    {"currency", string.Empty}
                }
            );
        }
        finally { }
    }

    /// <summary>
    /// Sends a virtual item purchase with the caller's item id, category and country strings as
    /// given.
    /// </summary>
    public void ReportBoughtVirtualItem(string itemId, string category, string country)
    {
        try
        {
            Analytics.CustomEvent("virtual_item",
                new Dictionary<string, object>
                {
                    {"item_id", itemId},
                    {"event", "bought"},
                    {"category", category},
                    {"country", country}
                }
            );
        }
        finally { }
    }

    /// <summary>
    /// Shares the "virtual_item" event with the purchase report; only the "event" value marks it as
    /// a click.
    /// </summary>
    public void ReportClickedVirtualItem(string itemId, string category, string country)
    {
        try
        {
            Analytics.CustomEvent("virtual_item",
                new Dictionary<string, object>
                {
                    {"item_id", itemId},
                    {"event", "clicked"},
                    {"category", category},
                    {"country", country}
                }
            );
        }
        finally { }
    }

    /// <summary>
    /// Sends the upgrade id together with the level reached.
    /// </summary>
    public void ReportUpgrade(string upgradeId, int level)
    {
        try
        {
            Analytics.CustomEvent("upgrade",
                new Dictionary<string, object>
                {
                    {"upgrade_id", upgradeId},
                    {"level", level}
                }
            );
        }
        finally { }
    }

    public void ReportPlayerAttributes(string nick, float moneyTotal, float money, float gold, int level, int specialId, float xp, bool signedGps, bool music, bool sounds, bool vibrations)
    {
        try
        {
        }
        finally {}
    }

    /// <summary>
    /// The four tournament reports use one "tournament" event with the same id and season keys,
    /// differing only in the "event" value: started, completed, medal or belt.
    /// </summary>
    public void ReportStartedTournament(int tournamentid, int season)
    {
        try
        {
            Analytics.CustomEvent("tournament",
                new Dictionary<string, object>
                {
                    {"event", "started"},
                    {"tournament_id", tournamentid},
                    {"season", season}
                }
            );
        }
        finally { }
    }

    public void ReportCompletedTournament(int tournamentid, int season)
    {
        try
        {
            Analytics.CustomEvent("tournament",
                new Dictionary<string, object>
                {
                    {"event", "completed"},
                    {"tournament_id", tournamentid},
                    {"season", season}
                }
            );
        }
        finally { }
    }

    public void ReportMedalTournament(int tournamentid, int season)
    {
        try
        {
            Analytics.CustomEvent("tournament",
                new Dictionary<string, object>
                {
                    {"event", "medal"},
                    {"tournament_id", tournamentid},
                    {"season", season}
                }
            );
        }
        finally { }
    }

    public void ReportBeltTournament(int tournamentid, int season)
    {
        try
        {
            Analytics.CustomEvent("tournament",
                new Dictionary<string, object>
                {
                    {"event", "belt"},
                    {"tournament_id", tournamentid},
                    {"season", season}
                }
            );
        }
        finally { }
    }

    /// <summary>
    /// The three share popup reports use the "popup_share" event and send accept, reject or success
    /// as the "event" value.
    /// </summary>
    public void ReportPopupShareAccept()
    {    
        try
        {
            Analytics.CustomEvent("popup_share", new Dictionary<string, object>() { { "event", "accept" } });
        }
        finally { }
    }

    public void ReportPopupShareReject()
    {
        try
        {
            Analytics.CustomEvent("popup_share", new Dictionary<string, object>() { { "event", "reject" } });
        }
        finally { }
    }

    public void ReportPopupShareSuccess()
    {
        try
        {
            Analytics.CustomEvent("popup_share", new Dictionary<string, object>() { { "event", "success" } });
        }
        finally { }
    }

    /// <summary>
    /// Records that the social link was opened, using "open" as the only event value.
    /// </summary>
    public void ReportFbLink()
    {
        try
        {
            Analytics.CustomEvent("fb_link", new Dictionary<string, object>() { { "event", "open" } });
        }
        finally { }
    }

    /// <summary>
    /// Rate popup accept and reject, and the separate rate button, all go to "popup_rate", with the
    /// button sending "click".
    /// </summary>
    public void ReportPopupRateAccept()
    {
        try
        {
            Analytics.CustomEvent("popup_rate", new Dictionary<string, object>() { { "event", "accept" } });
        }
        finally { }
    }

    public void ReportPopupRateReject()
    {
        try
        {
            Analytics.CustomEvent("popup_rate", new Dictionary<string, object>() { { "event", "reject" } });
        }
        finally { }
    }

    /// <summary>
    /// A rate button press is counted in the same event as the popup answers, told apart only by
    /// its "click" value.
    /// </summary>
    public void ReportButtonRate()
    {
        try
        {
            Analytics.CustomEvent("popup_rate", new Dictionary<string, object>() { { "event", "click" } });
        }
        finally { }
    }

    /// <summary>
    /// The three pro popup reports share "popup_pro" and send accept, bought or reject as the
    /// "event" value.
    /// </summary>
    public void ReportPopupProAccept()
    {
        try
        {
            Analytics.CustomEvent("popup_pro", new Dictionary<string, object>() { { "event", "accept" } });
        }
        finally { }
    }

    public void ReportPopupProBought()
    {
        try
        {
            Analytics.CustomEvent("popup_pro", new Dictionary<string, object>() { { "event", "bought" } });
        }
        finally { }
    }

    public void ReportPopupProReject()
    {
        try
        {
            Analytics.CustomEvent("popup_pro", new Dictionary<string, object>() { { "event", "reject" } });
        }
        finally { }
    }

    /// <summary>
    /// Expects a non-null nick: a null argument throws on the first Equals call before any check
    /// runs.
    /// </summary>
    public void Identify(string nick)
    {
        // An empty nick or the literal "nickname" returns at once, so those values are never
        // identified.
        if (nick.Equals(string.Empty) || nick.Equals("nickname"))
            return;

        try
        {
        }
        finally { }
    }

    /// <summary>
    /// Sends the ping as its raw float, with no rounding, unlike the health and cost values
    /// elsewhere.
    /// </summary>
    public void ReportPing(float ping)
    {
        try
        {
            Analytics.CustomEvent("ping", new Dictionary<string, object>() { { "value", ping } });
        }
        finally { }
    }

    /// <summary>
    /// Sends a parameterless event; only the event name is recorded.
    /// </summary>
    public void ReportGiftiz()
    {    
        try
        {
            Analytics.CustomEvent("giftiz", new Dictionary<string, object>());
        }
        finally { }
    }

    /// <summary>
    /// Clicked and completed reward videos share "reward_video"; automatically shown videos use the
    /// separate "reward_video_auto" event.
    /// </summary>
    public void ReportRewardVideoClicked()
    {
        try
        {
            Analytics.CustomEvent("reward_video", new Dictionary<string, object>() { { "event", "clicked" } });
        }
        finally { }
    }

    public void ReportRewardVideoCompleted()
    {
        try
        {
            Analytics.CustomEvent("reward_video", new Dictionary<string, object>() { { "event", "completed" } });
        }
        finally { }
    }

    /// <summary>
    /// The automatic reward video reports send showed, completed or fail under one event name, so a
    /// show count can be compared with completions and failures.
    /// </summary>
    public void ReportRewardVideoAutoShowed()
    {
        try
        {
            Analytics.CustomEvent("reward_video_auto", new Dictionary<string, object>() { { "event", "showed" } });
        }
        finally { }
    }

    public void ReportRewardVideoAutoCompleted()
    {
        try
        {
            Analytics.CustomEvent("reward_video_auto", new Dictionary<string, object>() { { "event", "completed" } });
        }
        finally { }
    }

    public void ReportRewardVideoAutoFail()
    {
        try
        {
            Analytics.CustomEvent("reward_video_auto", new Dictionary<string, object>() { { "event", "fail" } });
        }
        finally { }
    }

    /// <summary>
    /// Special unlock, match reset and recover each send their own event name with the constant
    /// "event" value "ok".
    /// </summary>
    public void ReportSpecialsUnlock()
    {
        try
        {
            Analytics.CustomEvent("specials_unlock", new Dictionary<string, object>() { { "event", "ok" } });
        }
        finally { }
    }

    public void ReportResetMatch()
    {
        try
        {
            Analytics.CustomEvent("reset_match", new Dictionary<string, object>() { { "event", "ok" } });
        }
        finally { }
    }

    public void ReportRecover()
    {
        try
        {
            Analytics.CustomEvent("recover", new Dictionary<string, object>() { { "event", "ok" } });
        }
        finally { }
    }

    /// <summary>
    /// Challenge completed and failed share the "challenge" event and carry the challenge id with
    /// the outcome.
    /// </summary>
    public void ReportChallengeCompleted(int id)
    {
        try
        {
            Analytics.CustomEvent("challenge",
                new Dictionary<string, object>
                {
                    {"event", "completed"},
                    {"id", id}
                }
            );
        }
        finally { }
    }

    public void ReportChallengeFailed(int id)
    {
        try
        {
            Analytics.CustomEvent("challenge",
                new Dictionary<string, object>
                {
                    {"event", "failed"},
                    {"id", id}
                }
            );
        }
        finally { }
    }

    /// <summary>
    /// Sends an offer event whose name is built from the context, so context "shop" gives the event
    /// name "offer_shop", then repeats the report over HTTP.
    /// </summary>
    public void ReportOffer(string context, string type, bool result)
    {
        try
        {
            // Each distinct context string yields a distinct event name, so contexts should come
            // from a fixed set to keep the number of event names bounded.
            Analytics.CustomEvent("offer_" + context,
                new Dictionary<string, object>
                {
                    {"type", type},
                    {"result", result}
                }
            );

            // Argument order (string, bool, string) picks the HTTP overload; passing type before
            // result would call this same method again and recurse without end.
            ReportOffer(context, result, type);
        }
        finally { }
    }

    /// <summary>
    /// Builds a query string from match totals and player preferences plus the offer details and
    /// fires an HTTP GET through the menu's coroutine runner.
    /// </summary>
    public void ReportOffer(string context, bool result, string type)
    {
        // Needs Menu.Instance to exist when called, because both the progress totals and the
        // coroutine host come from it.
        MultiplayerTournamentProgress progress = Menu.Instance.OverallProgress;

        // The bool values are added with ToString, so they appear in the query as "True" or
        // "False"; the other values are concatenated as they are.
        string url = "http://game-offers.example/offers/report.php?wins=" + progress.gamesWon +
                                                              "&losses=" + progress.gamesLost +
                                                              "&games=" + PreferencesManager.PlayerDefinition.adsCounter +
                                                              "&boost=" + PreferencesManager.PlayerDefinition.boostRemaining +
                                                              "&health=" + PreferencesManager.PlayerDefinition.health +
                                                              "&context=" + context +
                                                              "&result=" + result.ToString() +
                                                              "&type=" + type +
                                                              "&id=" + PreferencesManager.PlayerDefinition.id +
                                                              "&specials=" + PreferencesManager.PlayerDefinition.specialsEnabled.ToString();

        // Constructing the WWW object starts the request right away; the coroutine below only runs
        // CallScript with it.
        WWW www = new WWW(url);

        // Runs CallScript as a coroutine on the menu object, so the request's handling is tied to
        // that object's lifetime.
        Menu.Instance.StartCoroutine(Menu.Instance.CallScript(www));

        // Logs the full request string, including the player id and progress values, to the Unity
        // console.
        Debug.Log(url);
    }

    private void ReportOffer(WWW www)
    {

    }
}
