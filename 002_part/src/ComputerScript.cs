using UnityEngine;

/// <summary>
/// A computer fighter: pulls its body towards its opponent, harder the higher its DifficultyLvl,
/// and answers hits with kicks.
/// </summary>
public class ComputerScript : MonoBehaviour {
	private const float PULL_FORCE = 250f;

	private GLPlayer player;
	private Rigidbody2D body;
	private RagdollScript ragdoll;

	public GameObject OpponentGameObject { get; set; }

	public GameObject PlayerGameObject { get; set; }

	public GLPlayer Opponent { get; set; }

	/// <summary>
	/// The parts are tagged with the player's id, also for the toxic fighter, which has no
	/// RagdollScript to do it.
	/// </summary>
	public GLPlayer Player {
		set {
			player = value;
			foreach (Rigidbody2D part in GetComponentsInChildren<Rigidbody2D>()) {
				part.gameObject.tag = player.PlayerId.ToString();
			}
		}
	}

	void Start() {
		// A replica on another device is moved by its owner and has no target here.
		if (PlayerGameObject == null) {
			return;
		}
		ragdoll = PlayerGameObject.GetComponent<RagdollScript>();
		foreach (Rigidbody2D part in PlayerGameObject.GetComponentsInChildren<Rigidbody2D>()) {
			if (part.gameObject.name == "Body") {
				body = part;
			}
		}
	}

	// Switched control makes the computer pull away instead.
	void FixedUpdate() {
		if (player == null || !player.ControlEnabled || GameController.Instance.State != GameController.GameState.PLAYING || !GameController.Instance.IsGameServer()) {
			return;
		}
		Vector2 direction = ((Vector2)Opponent.Position - body.position).normalized;
		if (ragdoll != null && ragdoll.Switched) {
			direction = -direction;
		}
		body.AddForce(direction * PULL_FORCE * player.DifficultyLvl);
	}

	void IncommingHit() {
		if (!GameController.Instance.KicksDisabled) {
			GameController.Instance.MakeKickClockwise(player);
		}
	}

	void OutgoingHit() {
		if (!GameController.Instance.KicksDisabled) {
			GameController.Instance.MakeKickCounterClockwise(player);
		}
	}
}
