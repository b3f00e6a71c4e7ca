/*
 * Spawns power-up objects over the Photon network in multiplayer, replacing the base generator's
 * creation step while keeping its choice of type and position. Only the game server runs the
 * spawn. PhotonNetwork.Instantiate loads the prefab by its Resources path and replicates it to the
 * other clients in the room, so one call shows the power-up to everyone.
 */
using UnityEngine;

/// <summary>
/// Genera los power ups pero en modo Multijugador
/// Se sobreescribe el método de la clase base para hacer el override de la creacion por red de los objetos
/// </summary>
public class PowerUpsGeneratorMultiplayer : PowerUpsGenerator {
	/// <summary>
	/// Se crea cada power up segun su tipo y posicion usando Photon Instanciate
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	protected override void CreatePowerUpObjects(PowerUpType type, float x, float y){
		// Clients that are not the server return here, so each power-up is created once by the
		// server rather than once per client.
		if (!GameController.Instance.IsGameServer ())
			return;
		
		// Stays null for any type not listed below, and then nothing is spawned.
		GameObject powerUp = null;
		// Every case uses the same placement: the given x and y, a fixed z of 9, identity rotation
		// and group 0. Only the prefab path under "PowerUps/" changes; for example, BigMe at (2,
		// 3) spawns "PowerUps/PowerUpBig" at (2, 3, 9).
		switch (type) {
		case PowerUpType.RecoveryMe:
			powerUp = PhotonNetwork.Instantiate ("PowerUps/PowerUpRecovery", new Vector3 (x, y, 9f), Quaternion.identity, 0);
			break;
		case PowerUpType.ChargeMe:
			powerUp = PhotonNetwork.Instantiate ("PowerUps/PowerUpSpecial", new Vector3 (x, y, 9f), Quaternion.identity, 0);
			break;
		// The "Others" and "Me" variants of an effect load separate prefabs, so each needs its own
		// asset.
		case PowerUpType.SwitchControlOthers:
			powerUp = PhotonNetwork.Instantiate ("PowerUps/PowerUpSwitchOthers", new Vector3 (x, y, 9f), Quaternion.identity, 0);
			break;
		case PowerUpType.SwitchControlMe:
			powerUp = PhotonNetwork.Instantiate ("PowerUps/PowerUpSwitch", new Vector3 (x, y, 9f), Quaternion.identity, 0);
			break;
		case PowerUpType.GravityMe:
			powerUp = PhotonNetwork.Instantiate ("PowerUps/PowerUpGravity", new Vector3 (x, y, 9f), Quaternion.identity, 0);
			break;
		case PowerUpType.GravityOthers:
			powerUp = PhotonNetwork.Instantiate ("PowerUps/PowerUpGravityOthers", new Vector3 (x, y, 9f), Quaternion.identity, 0);
			break;
		case PowerUpType.BigMe:
			powerUp = PhotonNetwork.Instantiate ("PowerUps/PowerUpBig", new Vector3 (x, y, 9f), Quaternion.identity, 0);
			break;
		case PowerUpType.SmallMe:
			powerUp = PhotonNetwork.Instantiate ("PowerUps/PowerUpSmall", new Vector3 (x, y, 9f), Quaternion.identity, 0);
			break;
		case PowerUpType.SmallOthers:
			powerUp = PhotonNetwork.Instantiate ("PowerUps/PowerUpSmallOthers", new Vector3 (x, y, 9f), Quaternion.identity, 0);
			break;
		case PowerUpType.FlexibleMe:
			powerUp = PhotonNetwork.Instantiate ("PowerUps/PowerUpFlexible", new Vector3 (x, y, 9f), Quaternion.identity, 0);
			break;
		case PowerUpType.FlexibleOthers:
			powerUp = PhotonNetwork.Instantiate ("PowerUps/PowerUpFlexibleOthers", new Vector3 (x, y, 9f), Quaternion.identity, 0);
			break;
		case PowerUpType.Attack:
			powerUp = PhotonNetwork.Instantiate ("PowerUps/PowerUpAttack", new Vector3 (x, y, 9f), Quaternion.identity, 0);
			break;
		case PowerUpType.Defense:
			powerUp = PhotonNetwork.Instantiate ("PowerUps/PowerUpDefense", new Vector3 (x, y, 9f), Quaternion.identity, 0);
			break;
		case PowerUpType.Kick:
			powerUp = PhotonNetwork.Instantiate ("PowerUps/PowerUpKick", new Vector3 (x, y, 9f), Quaternion.identity, 0);
			break;
		// Skull1, Skull2 and Skull3 each map to their own numbered prefab.
		case PowerUpType.Skull1:
			powerUp = PhotonNetwork.Instantiate ("PowerUps/PowerUpSkull1", new Vector3 (x, y, 9f), Quaternion.identity, 0);
			break;
		case PowerUpType.Skull2:
			powerUp = PhotonNetwork.Instantiate ("PowerUps/PowerUpSkull2", new Vector3 (x, y, 9f), Quaternion.identity, 0);
			break;
		case PowerUpType.Skull3:
			powerUp = PhotonNetwork.Instantiate ("PowerUps/PowerUpSkull3", new Vector3 (x, y, 9f), Quaternion.identity, 0);
			break;
		}
	}
}
