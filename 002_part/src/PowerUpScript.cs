using UnityEngine;

/// <summary>
/// The pickup on every power-up prefab: the fighter that touches it gets what the prefab's name
/// says, through the controller, and the power-up is gone.
/// </summary>
public class PowerUpScript : Photon.MonoBehaviour {

	private bool picked = false;

	// A contact is reported on one device, so the pickup is run on every device, as each device's
	// own physics would report it; the controller's methods then act where the player is.
	void OnCollisionEnter2D(Collision2D collision) {
		int id;
		if (!picked && int.TryParse(collision.collider.tag, out id) && GameController.Instance.Players.ContainsKey(id)) {
			photonView.RPC("RPCPowerUpPicked", PhotonTargets.All, id);
			if (GameController.Instance.Multiplayer) {
				PhotonNetwork.Destroy(gameObject);
			} else {
				Destroy(gameObject);
			}
		}
	}

	[PunRPC]
	void RPCPowerUpPicked(int id) {
		GameController controller = GameController.Instance;
		GLPlayer p = controller.Players[id];
		picked = true;
		switch (name.Replace("(Clone)", "")) {
		case "PowerUpRecovery":
			controller.RecoverLife(p);
			break;
		case "PowerUpSpecial":
			controller.Recharge(p);
			break;
		case "PowerUpSwitchOthers":
			controller.SetSwitchedControl(p, true);
			break;
		case "PowerUpSwitch":
			controller.SetSwitchedControl(p, false);
			break;
		case "PowerUpGravity":
			controller.SetHeavy(p, false);
			break;
		case "PowerUpGravityOthers":
			controller.SetHeavy(p, true);
			break;
		case "PowerUpBig":
			controller.SetBig(p, false);
			break;
		case "PowerUpSmall":
			controller.SetSmall(p, false);
			break;
		case "PowerUpSmallOthers":
			controller.SetSmall(p, true);
			break;
		case "PowerUpFlexible":
			controller.SetFlexible(p, false);
			break;
		case "PowerUpFlexibleOthers":
			controller.SetFlexible(p, true);
			break;
		case "PowerUpAttack":
			controller.AttackUpgrade(p);
			break;
		case "PowerUpDefense":
			controller.DefenseUpgrade(p);
			break;
		case "PowerUpKick":
			controller.KickUpgrade(p);
			break;
		default:
			// PowerUpSkull1 to PowerUpSkull3 take 10% to 30% of full life, on the game server like hits.
			if (controller.IsGameServer()) {
				int skull = int.Parse(name.Substring("PowerUpSkull".Length, 1));
				p.Life = Mathf.Max(p.Life - 0.1f * skull * p.LifeFull, 0);
				controller.UpdatePlayerLife(id, p.Life);
				if (p.Life <= 0) {
					controller.GameFinished(id);
				}
			}
			break;
		}
	}
}
