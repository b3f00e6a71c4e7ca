/*
 * Turns the local player's touch input into a world-space target and, on the game server, pushes
 * the controlled part toward the target it receives. On the client that owns this tagged player,
 * Update builds control from the touch, either directly or relative to a floating joystick, and
 * negates it while switched is set. FixedUpdate sends control by RPC at most every 0.1 s and only
 * when it changes. UpdateControl stores the value on the server, whose FixedUpdate applies the
 * force. OnGUI draws the joystick, touch marker, guiding line, kick and special indicators,
 * power-up text and the switched overlay from state kept by Update and FixedUpdate.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class OpponentScript : Photon.MonoBehaviour {
    public Vector2 speed = new Vector2(50, 50);
    private Vector2 movement = new Vector2(0, 0);
    private Vector2 control = new Vector2(0, 0);
    private Vector2 touch = new Vector2(0, 0);
    /// <summary>
    /// Used by SendControl to skip RPCs whose value has not changed.
    /// </summary>
    private Vector2 lastSentControl = new Vector2(0, 0);

    private float levelWidth;
    private float levelHeight;
    private float ortographicWidth;
    private float ortographicHeight;

    // Elements to control
    public GameObject controllablePart;
    public GameObject body;

    /// <summary>
    /// Holds touch screen coordinates with the origin at the bottom left, mirrored while switched;
    /// OnGUI flips y when drawing.
    /// </summary>
    private Queue<TimeQueuePositionItem> movementPoints = new Queue<TimeQueuePositionItem>();
    Texture2D touchTexture;
    Texture2D touchGuidingLineTexture;

    /// <summary>
    /// Set once a touch starts inside the play area, so the control keeps following that touch when
    /// it leaves the area.
    /// </summary>
    private bool controlling = false;
    private bool touchStartInside = false;
    private Texture2D lifeGreenTexture;
    private Texture2D lifeYellowTexture;
    private Camera cam;
    private float ratio;

    private SoundsScript soundScript;
    private string powerUpInfoText = string.Empty;
    /// <summary>
    /// GUI-space top-left corner of a 100 × ratio joystick box; its centre is joystickPos + 50 ×
    /// ratio on each axis.
    /// </summary>
    private Vector2 joystickPos;
    private Vector2 joystickPosWorld;
    private Texture2D joystickTexture;
    private float deltaSent = 0f;
    private bool showingPowerUpInfo = false;
    private Vector2 headPosInPx;

    /// <summary>
    /// Seconds since the last frame with an accepted touch; OnGUI fades the touch marker with it.
    /// </summary>
    public float touchDeltaTime = 1f;
    private float switchedDelta = 0f;

    private bool switched = false;

    void Start() {
        ratio = ScreenHelper.GetScreenRatio();

        //Level Bounds
        soundScript = GameObject.Find("SoundsGameplay").GetComponent<SoundsScript>();
        GameObject Boundaries = GameObject.Find("Boundaries");
        BoundaryScript cs = Boundaries.GetComponent<BoundaryScript>();
        levelWidth = cs.levelSize.x;
        levelHeight = cs.levelSize.y;

        // sizes
        cam = GameObject.Find("Main Camera").GetComponent<Camera>();
        // World size of the camera view. For example, 1920×1080 pixels with orthographic size 5
        // gives 17.78 × 10 units.
        ortographicWidth = (float)cam.pixelWidth / (float)cam.pixelHeight * cam.orthographicSize * 2;
        ortographicHeight = cam.orthographicSize * 2;

        touchTexture = (Texture2D)Resources.Load("touch", typeof(Texture2D));
        touchGuidingLineTexture = (Texture2D)Resources.Load("guiding_line", typeof(Texture2D));
        lifeGreenTexture = Resources.Load("icons/indicator_special", typeof(Texture2D)) as Texture2D;
        lifeYellowTexture = Resources.Load("icons/indicator_kick", typeof(Texture2D)) as Texture2D;
        joystickTexture = Resources.Load("joystick_thumb", typeof(Texture2D)) as Texture2D;
        // Default joystick corner near the bottom right, 130 × ratio in from each edge.
        joystickPos = new Vector2(Screen.width - 130f * ratio, Screen.height - 130f * ratio);
    }

    void Update() {
        touchDeltaTime += Time.deltaTime;

        bool isTouch = (Input.touchCount > 0);

        // Only the client that owns this player reads touches. A touch is accepted when it is
        // inside the play area, or while touchStartInside keeps an earlier in-area touch active.
        if (isTouch && IsPlayerOfClient() && !GameController.Instance.IsGameServer()) {
            if (IsInsideGamePlayArea() || touchStartInside) {
                this.control = calculateControl();
                touchDeltaTime = 0;
                if (!GameController.Instance.Player.controlled) {
                    touchStartInside = true;
                }
                GameController.Instance.Player.controlled = true;
            }
        }

        // On release the target is cleared, and the joystick returns to the bottom right or bottom
        // left according to specialControlSide.
        if (!isTouch && IsPlayerOfClient() && !GameController.Instance.IsGameServer()) {
            this.control = new Vector2(0, 0);
            GameController.Instance.Player.controlled = false;
            touchStartInside = false;
            if (PreferencesManager.PlayerDefinition.specialControlSide == 0) {
                joystickPos = new Vector2(Screen.width - 130f * ratio, Screen.height - 130f * ratio);
            } else {
                joystickPos = new Vector2(30 * ratio, Screen.height - 130f * ratio);
            }
        }

        // While switched, the target is mirrored through the world origin, so the player moves the
        // opposite way.
        if (switched && IsPlayerOfClient()) {
            control = -control;
        }

        switchedDelta += Time.deltaTime;
        // Switching lasts 10 s from the last SetSwitchedControl call, which resets switchedDelta.
        if (switched && switchedDelta > 10) {
            UnsetSwitchedControl();
        }

    }

    void FixedUpdate() {
        // Server side for remote players. A target with either coordinate exactly 0 is treated as
        // no control. The force points from the part toward the target. For example, the part at
        // (0,0) with target (3,4) gives distance 5, direction (0.6,0.8), movement (30,40) at speed
        // 50, and a force of (450,600).
        if (GameController.Instance.IsGameServer() && !IsPlayerOfClient()) {
            // La calculamos en el server y se la transmite a la persona correspondiente
            if (this.control.x != 0 && this.control.y != 0) {
                float objX = this.control.x;
                float objY = this.control.y;
                float distance = Mathf.Sqrt((controllablePart.transform.position.x - objX) * (controllablePart.transform.position.x - objX) + (controllablePart.transform.position.y - objY) * (controllablePart.transform.position.y - objY));
                float dirX = -(controllablePart.transform.position.x - objX) / distance;
                float dirY = -(controllablePart.transform.position.y - objY) / distance;
                movement = new Vector2(speed.x * dirX, speed.y * dirY);
                controllablePart.GetComponent<Rigidbody2D>().AddForce(movement * 15f);
            }
        }

        if (!GameController.Instance.IsGameServer() && IsPlayerOfClient() && GameController.Instance.Player.ControlEnabled) {
            // Zero is sent whenever button 0 is up, so the server stops pushing as soon as the
            // input is released.
            if (Input.GetMouseButton(0)) {
                SendControl(control);
            } else {
                SendControl(new Vector2(0, 0));
            }
            calculateHeadInPx();
        }
    }

    private void SendControl(Vector2 m) {
        // Time accumulates per fixed step, so with a 0.02 s step about one call in five gets past
        // the 0.1 s gate; the other calls return early.
        deltaSent += Time.fixedDeltaTime;
        if (deltaSent < 0.1f) {
            Debug.Log("RELEASED");
            return;
        }
        deltaSent = 0;

        if (m.x != lastSentControl.x || m.y != lastSentControl.y) {
            // Goes to all other clients; only the one for which IsGameServer is true stores the
            // value.
            photonView.RPC("UpdateControl", PhotonTargets.Others, new object[] { GameController.Instance.Player.PlayerId, m.x, m.y });
            lastSentControl = m;
        }
    }

    /// <summary>
    /// Method invocated when we recieve a control update from a client.
    /// The game server stores the received control target, rounded to one decimal.
    /// </summary>
    /// <param name="playerId">Player id.</param>
    /// <param name="x">Control x.</param>
    /// <param name="y">Control y.</param>
    [PunRPC]
    public void UpdateControl(int playerId, float x, float y) {
        if (GameController.Instance.IsGameServer()) {
            // Rounding to one decimal makes 3.14 become 3.1.
            control = new Vector2((float)Math.Round(x, 1), (float)Math.Round(y, 1));
        }
    }

    private Vector2 calculateControl() {
        float x = Input.touches[0].position.x;
        float y = Input.touches[0].position.y;

        // Control mode 0 keeps x out of the 100 × ratio side strips that IsInsideGamePlayArea also
        // rejects, while mode 1 allows the whole width.
        if (PreferencesManager.PlayerDefinition.controls == 0) {
            x = Mathf.Max(100 * ratio, x);
            x = Mathf.Min(Screen.width - 100 * ratio, x);
        } else {
            x = Mathf.Max(0, x);
            x = Mathf.Min(Screen.width, x);
        }
        y = Mathf.Max(0, y);
        y = Mathf.Min(Screen.height, y);

        // Maps pixels to world units linearly around the camera: x = 960 on a 1920-pixel view maps
        // to the camera's own x.
        float targetx = (float)x / (float)cam.pixelWidth * ortographicWidth - ortographicWidth / 2 + cam.transform.position.x;
        float targety = (float)y / (float)cam.pixelHeight * ortographicHeight - ortographicHeight / 2 + cam.transform.position.y;

        if (switched) {
            touch = new Vector2(Screen.width - x, Screen.height - y);
        } else {
            touch = new Vector2(x, y);
        }

        if (PreferencesManager.PlayerDefinition.controls == 1) {
            // Set the joystick pos to the touch pos only when is the first touch
            if (!touchStartInside) {
                joystickPos = new Vector2(x - 50 * ratio, Screen.height - y - 50 * ratio);
            }

            // Calculate where it touches in world coords
            float joystickPosXWorld = (joystickPos.x + 50 * ratio) / (float)cam.pixelWidth * ortographicWidth - ortographicWidth / 2 + cam.transform.position.x;
            float joystickPosYWorld = (Screen.height - joystickPos.y - 50 * ratio) / (float)cam.pixelHeight * ortographicHeight - ortographicHeight / 2 + cam.transform.position.y;
            Vector2 touchPosWorld = new Vector2(targetx, targety);

            // Calculate the direction from joystick pos to touch pos
            Vector2 direction = new Vector2(touchPosWorld.x - joystickPosXWorld, touchPosWorld.y - joystickPosYWorld).normalized * 50;
            // Move the target to the newcalculated position
            targetx = direction.x + controllablePart.transform.position.x;
            targety = direction.y + controllablePart.transform.position.y;

            float angle = Mathf.Atan2(direction.y, direction.x);
            // Keeps the drawn marker within 50 × ratio of the joystick centre, scaled per axis by
            // the angle's cosine and sine.
            touch.x = Mathf.Clamp(touch.x, joystickPos.x + 50 * ratio - Mathf.Abs(Mathf.Cos(angle)) * 50 * ratio, joystickPos.x + 50 * ratio + Mathf.Abs(Mathf.Cos(angle)) * 50 * ratio);
            touch.y = Mathf.Clamp(touch.y, Screen.height - joystickPos.y - 50 * ratio - Mathf.Abs(Mathf.Sin(angle)) * 50 * ratio, Screen.height - joystickPos.y - 50 * ratio + Mathf.Abs(Mathf.Sin(angle)) * 50 * ratio);
        }

        return new Vector2(targetx, targety);
    }

    private bool IsPlayerOfClient() {
        // The object's tag must parse as an integer player id, or Convert throws.
        return GameController.Instance.Player.PlayerId == System.Convert.ToInt32(this.gameObject.tag);
    }

    private bool IsInsideGamePlayArea() {
        if (Input.touchCount == 0) {
            return false;
        }
        // Touch y grows upward. In mode 1 with side 0, a touch is rejected only when it is both
        // within 240 × ratio of the left edge and at or below half the screen height plus 50 ×
        // ratio. Side 1 mirrors this on the right.
        if (PreferencesManager.PlayerDefinition.controls == 0) {
            return Input.touches[0].position.x > 100 * ratio && Input.touches[0].position.x < Screen.width - 100 * ratio;
        } else if (PreferencesManager.PlayerDefinition.controls == 1 && PreferencesManager.PlayerDefinition.specialControlSide == 0) {
            return Input.touches[0].position.x > 240 * ratio || Input.touches[0].position.y > Screen.height / 2 + 50 * ratio;
        } else if (PreferencesManager.PlayerDefinition.controls == 1 && PreferencesManager.PlayerDefinition.specialControlSide == 1) {
            return Input.touches[0].position.x < Screen.width - 240 * ratio || Input.touches[0].position.y > Screen.height / 2 + 50 * ratio;
        }
        return false;
    }

    public void OnGUI() {
        if (IsPlayerOfClient() && PreferencesManager.PlayerDefinition.controls == 1) {
            GUI.color = new Color(0, 0, 0, 0.5f);
            GUI.DrawTexture(new Rect(joystickPos.x - 10 * ratio, joystickPos.y - 10 * ratio, 120 * ratio, 120 * ratio), joystickTexture);
            GUI.color = new Color(0.62f, 0, 1);
            GUI.color = new Color(1, 1, 1, 1);
        }
        if (IsPlayerOfClient() && this.control.x != 0 && this.control.y != 0) {
            // The marker starts at 0.75 alpha and fades out 0.375 s after the last accepted touch.
            float alpha = Mathf.Max(0.75f - touchDeltaTime * 2, 0f);
            GUI.color = new Color(1, 1, 1, alpha);
            GUI.DrawTexture(new Rect(touch.x - 40 * ratio, Screen.height - touch.y - 40 * ratio, 80 * ratio, 80 * ratio), touchTexture);
            GUI.color = new Color(1, 1, 1, 0.75f);
            if (PreferencesManager.PlayerDefinition.controls == 0) {
                drawGuidingLine();
            }
        }
        if (!GameController.Instance.KicksDisabled && IsPlayerOfClient() && GameController.Instance.Player.isKickCharged()) {
            // Pulses alpha between 0.3 and 1.0 using the absolute sine of five times the real
            // time.
            GUI.color = new Color(1, 1, 1, Mathf.Abs(Mathf.Sin(Time.realtimeSinceStartup * 5f)) * 0.7f + 0.3f);
            GUI.DrawTexture(new Rect(headPosInPx.x - 40 * ratio, headPosInPx.y - 25f * ratio, 24 * ratio, 24 * ratio), lifeYellowTexture);
        }
        if (!GameController.Instance.SpecialsDisabled && IsPlayerOfClient() && GameController.Instance.SpecialSkill.Enabled) {
            GUI.color = new Color(1, 1, 1, Mathf.Abs(Mathf.Sin(Time.realtimeSinceStartup * 5f)) * 0.7f + 0.3f);
            GUI.DrawTexture(new Rect(headPosInPx.x - 40 * ratio, headPosInPx.y + 5f * ratio, 24 * ratio, 24 * ratio), lifeGreenTexture);
        }
        GUI.color = new Color(1, 1, 1, 1);

        // The colour is picked by matching localized words in the text, and a later match
        // overrides an earlier one.
        if (showingPowerUpInfo) {
            if (powerUpInfoText.Contains(Menu.Instance.Lang.GetString("strength"))) {
                GUI.color = new Color(1f, 0f, 181f / 255f, 1);
            }
            if (powerUpInfoText.Contains(Menu.Instance.Lang.GetString("endurance"))) {
                GUI.color = new Color(0f, 235f / 255f, 1f, 1);
            }
            if (powerUpInfoText.Contains(Menu.Instance.Lang.GetString("kick"))) {
                GUI.color = new Color(238f / 255f, 1f, 0f, 1f);
            }
            GUI.Label(new Rect(headPosInPx.x - 40 * (ratio), headPosInPx.y - 60f * (ratio), 80 * (ratio), 24 * (ratio)), powerUpInfoText, Styles.Instance.powerUpStyle);
        }
        GUI.color = new Color(1, 1, 1, 1);

        if (IsPlayerOfClient() && switched) {
            GUI.color = new Color(1f, 0f, 0f, 0.2f);
            GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), Images.Instance.i_rect);
            GUI.color = new Color(1f, 1f, 1f, 1f);
        }
    }

    /// <summary>
    /// Inverse of the world mapping in calculateControl, with y flipped to GUI space. It runs only
    /// in the owning client's FixedUpdate, so headPosInPx is stale elsewhere.
    /// </summary>
    private void calculateHeadInPx() {
        float px = (controllablePart.transform.position.x - cam.transform.position.x) * (float)cam.pixelWidth / ortographicWidth + cam.pixelWidth / 2;
        float py = cam.pixelHeight - ((controllablePart.transform.position.y - cam.transform.position.y) * (float)cam.pixelHeight / ortographicHeight + cam.pixelHeight / 2);
        headPosInPx = new Vector2(px, py);
    }

    private void drawGuidingLine() {
        Vector2 touchPos = new Vector2(touch.x, Screen.height - touch.y);
        float distance = Vector2.Distance(touchPos, headPosInPx);
        Vector2 dir = touchPos - headPosInPx;
        // Places one dot per roughly 20 pixels and leaves out the first two and last three
        // positions. A distance of 200 gives 10 points and dots at fractions 0.2 to 0.7; at 80
        // pixels or less no dot is drawn.
        int numberOfPoints = Mathf.RoundToInt(distance / 20f);
        for (int i = 2; i <= numberOfPoints - 3; i++) {
            GUI.DrawTexture(new Rect(headPosInPx.x - 2 * ratio + (float)i / (float)numberOfPoints * dir.x, headPosInPx.y - 2 * ratio + (float)i / (float)numberOfPoints * dir.y, 4 * ratio, 4 * ratio), touchGuidingLineTexture);
        }
    }

    public void SetSwitchedControl() {
        switchedDelta = 0f;
        switched = true;
        if (IsPlayerOfClient()) {
            soundScript.PlayPowerUpRedSound();
        }
    }

    public void UnsetSwitchedControl() {
        switched = false;
    }

    /// <summary>
    /// Each call schedules its own hide, so a new text shown within 3 s of an earlier one
    /// disappears when the earlier timer fires.
    /// </summary>
    public void ShowPowerUpInfo(string info) {
        showingPowerUpInfo = true;
        powerUpInfoText = info;
        Invoke("HidePowerUpInfo", 3f);
    }

    public void HidePowerUpInfo() {
        showingPowerUpInfo = false;
    }
}
