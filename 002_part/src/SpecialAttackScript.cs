using UnityEngine;

/// <summary>
/// What a special leaves in the level (PowerBall, ElectricBall2, Bolt, Poison): the first fighter
/// other than its caster that touches it is hurt by the caster's special level, and it goes. Left
/// untouched, it goes after a few seconds.
/// </summary>
public class SpecialAttackScript : MonoBehaviour {
	private const float SECONDS = 3f;
	private const int HITS = 2;

	private int playerId;

	void Start() {
		Invoke("Go", SECONDS);
	}

	public void SetPlayerId(int playerId) {
		this.playerId = playerId;
	}

	// Only the game server hurts; the copies on other devices just show.
	void OnCollisionEnter2D(Collision2D collision) {
		GameController controller = GameController.Instance;
		GLPlayer p = null;
		int id;
		if (!controller.IsGameServer() || !int.TryParse(collision.collider.tag, out id) || id == playerId || !controller.Players.TryGetValue(id, out p)) {
			return;
		}
		if (!p.untouchable && p.Life > 0) {
			p.applyDamage(controller.GetPlayerById(playerId).SpecialLvl, HITS, 0, 0, false, false);
			controller.UpdatePlayerLife(id, p.Life);
			if (p.Life <= 0) {
				controller.GameFinished(id);
			}
		}
		Go();
	}

	void Go() {
		GameController controller = GameController.Instance;
		if (name.StartsWith("PowerBall")) {
			controller.DestroyPowerBall(gameObject);
		} else if (name.StartsWith("ElectricBall")) {
			controller.DestroyElectricBall(gameObject);
		} else if (name.StartsWith("Bolt")) {
			controller.DestroyBolt(gameObject);
		} else {
			Destroy(gameObject);
		}
	}
}
