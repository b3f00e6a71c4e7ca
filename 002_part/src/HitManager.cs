/*
 * Resolves physical hits between ragdoll parts into knockback, damage, combo and report updates.
 * Callers pass a seven-item object array to Hit, usually through SendMessage on the static
 * Instance that Start assigns. Hit looks up both players in GameController and drops the hit if
 * either player is dead, if it repeats within 0.5 s, if it is head against head, or if both
 * players share a nonzero clan. It then applies an impulse and either damages the receiver or
 * records outgoing and defense statistics. Update decays each player's combo over time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class HitManager : Photon.MonoBehaviour {
    public static float DEFAULT_COMBO_SECONDS = 10f;
    public static float DEFAULT_COMBO_STEP_SECONDS = 1f;

    /// <summary>
    /// La instancia Singleton
    /// </summary>
    private static HitManager instance;
    /// <summary>
    /// Filled only on the owning view, keyed by each child part's tag parsed as an integer; a
    /// non-numeric tag throws in Convert and a repeated tag throws in Add.
    /// </summary>
    private Dictionary<int, Rigidbody2D> rigidBodies = new Dictionary<int, Rigidbody2D>();

    /// <summary>
    /// Last accepted incoming-hit time per ordered (receiver id, giver id) pair, stored as a
    /// Vector2 key.
    /// </summary>
    private Dictionary<Vector2, float> recentHits = new Dictionary<Vector2, float>();
    private float recentHitTime = 0f;
    private bool isPlayer = false;
    private float hitTime;
    private float hitDeltaTime;

    void Start() {
        instance = this;
        if (photonView != null && photonView.isMine) {
            // Obtenim les parts
            ArrayList parts = new ArrayList(this.gameObject.GetComponentsInChildren<Rigidbody2D>());
            foreach (Rigidbody2D part in parts) {
                rigidBodies.Add(System.Convert.ToInt32(part.tag), part);
            }
            this.isPlayer = true;
        }
    }

    /// <summary>
    /// Argument order: receiving part, unit direction, force magnitude, incoming flag, receiver id,
    /// giver id, giving part. Both ids must resolve to a player, because p1 and p2 are dereferenced
    /// without a null check.
    /// </summary>
    void Hit(object[] args) {
        Rigidbody2D partRecieverRigidbody = (Rigidbody2D)args[0];
        Vector2 force = (Vector2)args[1];
        float magnitude = (float)args[2];
        bool isIncomingHit = (bool)args[3];
        int playerId1 = (int)args[4];
        int playerId2 = (int)args[5];
        Rigidbody2D partGiverRigidbody = (Rigidbody2D)args[6];

        GLPlayer p1 = null;
        GLPlayer p2 = null;

        GameController.Instance.Players.TryGetValue(playerId1, out p1);
        GameController.Instance.Players.TryGetValue(playerId2, out p2);

        // Id 0 stands for the toxic player, which is not looked up in Players, so it replaces
        // whatever TryGetValue returned.
        if (playerId1 == 0) {
            p1 = GameController.Instance.ToxicPlayer;
        }
        if (playerId2 == 0) {
            p2 = GameController.Instance.ToxicPlayer;
        }

        if (p1.Life <= 0 || p2.Life <= 0) {
            return;
        }

        // Only incoming hits are debounced, so outgoing reports for the same pair are never
        // suppressed.
        if (isIncomingHit) {
            if (recentlyHit(playerId1, playerId2)) {
                return;
            }
        }

        if (partRecieverRigidbody.gameObject.name == "Head" && partGiverRigidbody.gameObject.name == "Head") {
            return;
        }

        if (PlayingTogether(p1, p2)) {
            return;
        }

        // Knockback is skipped only for an incoming hit on an untouchable receiver. A giver with
        // FireArms doubles it, so a magnitude of 100 becomes 200, and each force component is
        // multiplied by it.
        if (!p1.untouchable || !isIncomingHit) {
            if (p2.FireArms) {
                magnitude *= 2;
            }
            partRecieverRigidbody.AddForce(new Vector2(force.x * magnitude, force.y * magnitude), ForceMode2D.Impulse);
        }

        // A hit on the toxic player is reported and ends the toxic round without damage, life or
        // combo changes.
        if (playerId1 == 0 && isIncomingHit) {
            GameController.Instance.IncommingHit(p1.PlayerId, partRecieverRigidbody.position, p2.IsKicking);
            GameController.Instance.ToxicFinished();
            return;
        } else if (isIncomingHit) {
            if (!p1.untouchable) {
                p1.applyDamage(p2.HitLvl + p2.HitLvlPowerUp, 1, p2.Combo, p2.SelectedGloves.skillImprovedAmount, p2.IsKicking, p2.FireArms);
                GameController.Instance.IncommingHit(p1.PlayerId, partRecieverRigidbody.position, p2.IsKicking);
                GameController.Instance.UpdatePlayerLife(p1.PlayerId, p1.Life);
                GameController.Instance.Report.incommingHits++;

                // The receiver's combo streak breaks and the giver's grows; LastComboTime restarts
                // the giver's decay window in Update.
                p1.Combo = 0;
                GameController.Instance.UpdatePlayerCombo(p1.PlayerId, p1.Combo);

                p2.Combo++;
                p2.LastComboTime = Time.time;
                GameController.Instance.UpdatePlayerCombo(p2.PlayerId, p2.Combo);

                if (p1.Life <= 0) {
                    GameController.Instance.GameFinished(p1.PlayerId);
                }
            }
        } else if (!p1.untouchable) {
            // Only a giving part named Head or Body counts as an outgoing hit; any other part
            // counts as a defense hit at the receiving part's position.
            if (partGiverRigidbody.gameObject.name == "Head" || partGiverRigidbody.gameObject.name == "Body") {
                GameController.Instance.OutgoingHit(p1.PlayerId, partGiverRigidbody.position, p1.IsKicking);
                GameController.Instance.Report.outgoingHits++;

                GameController.Instance.Report.combos++;

                if (GameController.Instance.Report.maxCombo < p1.Combo) {
                    GameController.Instance.Report.maxCombo = p1.Combo;
                }
            } else {
                GameController.Instance.Report.defenseHits++;
                GameController.Instance.DefenseHit(partRecieverRigidbody.position);
            }
        }
        hitTime = Time.time;
    }

    /// <summary>
    /// With no stored entry, TryGetValue yields 0, so during the first 0.5 s of play every incoming
    /// hit counts as recent. Example: last accepted at 3.2 and now 3.5 gives 0.3 &lt; 0.5, so the
    /// hit is dropped. Dropped hits do not refresh the time, so the window never extends itself.
    /// </summary>
    private bool recentlyHit(int player1, int player2) {
        Vector2 playerId = new Vector2(player1, player2);
        float lastUpdateTime = 0;
        recentHits.TryGetValue(playerId, out lastUpdateTime);
        if (Time.time - lastUpdateTime < 0.5f) {
            return true;
        }
        updateRecentHits(player1, player2);
        return false;
    }

    private void updateRecentHits(int player1, int player2) {
        recentHitTime = Time.time;
        Vector2 playerId = new Vector2(player1, player2);
        if (recentHits.ContainsKey(playerId)) {
            recentHits[playerId] = Time.time;
        } else {
            recentHits.Add(playerId, Time.time);
        }
    }

    /// <summary>
    /// Clan 0 means no clan, so two clanless players can always hit each other.
    /// </summary>
    private bool PlayingTogether(GLPlayer p1, GLPlayer p2) {
        return p1.Clan != 0 && p2.Clan != 0 && p1.Clan == p2.Clan;
    }

    /// <summary>
    /// La instancia que en todo momento se accederá a los métodos
    /// </summary>
    public static HitManager Instance {
        get {
            return instance;
        }
    }

    /// <summary>
    /// The decay window is max(10 − 1 × combo, 1) seconds. A combo of 3 lasts 7 s after the last
    /// hit, and a combo of 9 or more lasts only 1 s.
    /// </summary>
    void Update() {
        if (GameController.Instance.Player.PlayerId > 1) {
            return;
        }
        foreach (GLPlayer p in GameController.Instance.Players.Values) {
            if (p.Combo != 0) {
                if (Time.time > p.LastComboTime + Mathf.Max(DEFAULT_COMBO_SECONDS - (DEFAULT_COMBO_STEP_SECONDS * p.Combo), 1F)) {
                    p.Combo = 0;
                    GameController.Instance.UpdatePlayerCombo(p.PlayerId, p.Combo);
                }
            }
        }
    }

    void OnGUI() {
    }
}
