using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The fighter's body: tags its parts with the player id, registers the fighter with the
/// controller, moves the local player's fighter towards the touch, kicks, and keeps the effects it
/// is given, ending the timed ones through the controller. Also dresses the menu's preview fighter.
/// </summary>
public class RagdollScript : MonoBehaviour {
	private const float EFFECT_SECONDS = 10f;
	private const float KICK_SECONDS = 0.5f;
	private const float KICK_FORCE = 30f;
	private const float PULL_FORCE = 750f;

	private GLPlayer player;
	private Rigidbody2D body;
	private WindScript wind;
	private float ratio;
	private string powerUpInfo = string.Empty;

	/// <summary>
	/// Effect name (as in SetHeavy/UnsetHeavy) and the time it ends.
	/// </summary>
	private Dictionary<string, float> effects = new Dictionary<string, float>();

	/// <summary>
	/// A fighter the game server spawned arrives on the other devices with its player id as the
	/// first instantiation data; it takes the id as its tags and registers as SetPlayer does there.
	/// </summary>
	void Awake() {
		PhotonView view = GetComponent<PhotonView>();
		if (view != null && !view.isMine) {
			int playerId = (int)view.instantiationData[0];
			tag = playerId.ToString();
			SetupBodyPartsTags(playerId);
			SetPlayer(GameController.Instance.Players[playerId]);
		}
	}

	void Start() {
		ratio = ScreenHelper.GetScreenRatio();
		foreach (Rigidbody2D part in GetComponentsInChildren<Rigidbody2D>()) {
			if (part.gameObject.name == "Body") {
				body = part;
			}
		}
		// The wind blows only while the fighter has the wind special.
		wind = GetComponentInChildren<WindScript>();
		if (wind != null) {
			wind.GetComponent<Collider2D>().isTrigger = true;
			wind.gameObject.SetActive(false);
		}
		OpponentScript opponentScript = GetComponent<OpponentScript>();
		if (opponentScript != null) {
			opponentScript.controllablePart = body.gameObject;
			opponentScript.body = body.gameObject;
		}
	}

	void Update() {
		if (player == null) {
			return;
		}
		player.Position = body.transform.position;
		if (!GameController.Instance.IsGameServer()) {
			return;
		}
		foreach (string effect in new List<string>(effects.Keys)) {
			if (Time.time > effects[effect]) {
				effects.Remove(effect);
				GameController.Instance.SendMessage("Unset" + effect, player);
			}
		}
	}

	/// <summary>
	/// On the game server, the local player's fighter is pulled towards the touch; switched control
	/// pulls it away.
	/// </summary>
	void FixedUpdate() {
		if (player == null || player != GameController.Instance.Player || !GameController.Instance.IsGameServer() || !player.ControlEnabled || Input.touchCount == 0) {
			return;
		}
		Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();
		float worldHeight = cam.orthographicSize * 2;
		float worldWidth = (float)cam.pixelWidth / (float)cam.pixelHeight * worldHeight;
		Vector2 touch = Input.touches[0].position;
		Vector2 target = new Vector2(touch.x / cam.pixelWidth * worldWidth - worldWidth / 2 + cam.transform.position.x, touch.y / cam.pixelHeight * worldHeight - worldHeight / 2 + cam.transform.position.y);
		Vector2 direction = (target - body.position).normalized;
		if (Switched) {
			direction = -direction;
		}
		body.AddForce(direction * PULL_FORCE);
	}

	// On the online fighter OpponentScript shows the power-up info itself.
	void OnGUI() {
		if (GetComponent<OpponentScript>() != null) {
			return;
		}
		GUI.Label(new Rect(Screen.width / 2 - 80 * ratio, 60 * ratio, 160 * ratio, 24 * ratio), powerUpInfo, Styles.Instance.powerUpStyle);
	}

	public GLPlayer Player {
		get { return player; }
	}

	public int PlayerId {
		set { SetupBodyPartsTags(value); }
	}

	public bool Switched {
		get { return effects.ContainsKey("SwitchedControl"); }
	}

	/// <summary>
	/// Every part carries the player id as its tag, which the hit code reads back.
	/// </summary>
	public void SetupBodyPartsTags(int playerId) {
		foreach (Rigidbody2D part in GetComponentsInChildren<Rigidbody2D>()) {
			part.gameObject.tag = playerId.ToString();
		}
	}

	void SetPlayer(GLPlayer player) {
		this.player = player;
		GameController.Instance.PlayersGameObjects[player.PlayerId] = gameObject;
	}

	/// <summary>
	/// lost is the share of life lost; the life bar cuts off that much.
	/// </summary>
	void LifeChanged(float lost) {
		foreach (Renderer renderer in GetComponentsInChildren<Renderer>()) {
			if (renderer.gameObject.name == "Life") {
				renderer.material.SetFloat("_Cutoff", lost);
			}
		}
	}

	/// <summary>
	/// A kick spins the parts around the body for a moment: clockwise pushes each part along (y, -x)
	/// from the body.
	/// </summary>
	void MakeKickClockwise() {
		Kick(1);
	}

	void MakeKickCounterClockwise() {
		Kick(-1);
	}

	private void Kick(float direction) {
		foreach (Rigidbody2D part in GetComponentsInChildren<Rigidbody2D>()) {
			Vector2 arm = part.position - body.position;
			part.AddForce(new Vector2(arm.y, -arm.x) * direction * KICK_FORCE, ForceMode2D.Impulse);
		}
		Invoke("EndKick", KICK_SECONDS);
	}

	void EndKick() {
		player.IsKicking = false;
	}

	void PowerBallBlown(GameObject powerBall) {
		powerBall.SendMessage("SetPlayerId", player.PlayerId);
	}

	void ShowPowerUpInfo(string info) {
		powerUpInfo = info;
		Invoke("HidePowerUpInfo", 3f);
	}

	void HidePowerUpInfo() {
		powerUpInfo = string.Empty;
	}

	private void SetEffect(string effect) {
		effects[effect] = Time.time + EFFECT_SECONDS;
	}

	void SetHeavy() {
		SetEffect("Heavy");
	}

	void UnsetHeavy() {
		effects.Remove("Heavy");
	}

	void SetFlexible() {
		SetEffect("Flexible");
	}

	void UnsetFlexible() {
		effects.Remove("Flexible");
	}

	void SetBig() {
		SetEffect("Big");
	}

	void UnsetBig() {
		effects.Remove("Big");
	}

	void SetSmall() {
		SetEffect("Small");
	}

	void UnsetSmall() {
		effects.Remove("Small");
	}

	void SetSwitchedControl() {
		SetEffect("SwitchedControl");
	}

	void UnsetSwitchedControl() {
		effects.Remove("SwitchedControl");
	}

	void SetInvisible() {
		SetEffect("Invisible");
	}

	void UnsetInvisible() {
		effects.Remove("Invisible");
	}

	void SetUntouchable() {
		SetEffect("Untouchable");
	}

	void UnsetUntouchable() {
		effects.Remove("Untouchable");
	}

	void SetFireArms() {
		SetEffect("FireArms");
	}

	void UnsetFireArms() {
		effects.Remove("FireArms");
	}

	void SetWind() {
		SetEffect("Wind");
		wind.gameObject.SetActive(true);
		wind.SetPlayerId(player.PlayerId);
	}

	void UnsetWind() {
		effects.Remove("Wind");
		wind.gameObject.SetActive(false);
	}

	// The menu's preview fighter is sent its looks and the special it demonstrates; the art that
	// shows them is not part of the scripts, so nothing is kept.

	void SetFillColor(Color color) {
	}

	void SetOutlineColor(Color color) {
	}

	void SetHats(int id) {
	}

	void SetGloves(int id) {
	}

	void SetShorts(int id) {
	}

	void FireSpecial(int specialSkillId) {
	}

	void Reset() {
	}
}
