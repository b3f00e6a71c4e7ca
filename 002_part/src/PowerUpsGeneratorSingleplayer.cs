/*
 * Spawns a power-up object in the singleplayer game by mapping each PowerUpType to a prefab under
 * a Resources folder and instantiating it at the given x and y. The class overrides the
 * CreatePowerUpObjects hook of PowerUpsGenerator, so calls made through the base class reach this
 * version.
 */
using UnityEngine;

public class PowerUpsGeneratorSingleplayer : PowerUpsGenerator {

	/// <summary>
	/// Each case uses the same z of 9 and the identity rotation, so only the prefab path differs
	/// between kinds.
	/// </summary>
	protected override void CreatePowerUpObjects(PowerUpType type, float x, float y) {

		// Starting at null means a PowerUpType with no case below falls through the switch and
		// spawns nothing.
		GameObject powerUp = null;
		switch (type) {
		case PowerUpType.RecoveryMe:
			// Resources.Load finds the prefab by its path inside a Resources folder, and it does
			// so on every call. If an asset is renamed or moved, it returns null and Instantiate
			// then throws, so the path string here must change with the asset.
			powerUp = (GameObject)Instantiate (Resources.Load ("PowerUps/PowerUpRecovery", (typeof(GameObject))), new Vector3 (x, y, 9), Quaternion.identity);
			break;
		case PowerUpType.ChargeMe:
			// ChargeMe loads the PowerUpSpecial prefab, so this asset name does not follow the
			// enum name.
			powerUp = (GameObject)Instantiate (Resources.Load ("PowerUps/PowerUpSpecial", (typeof(GameObject))), new Vector3 (x, y, 9), Quaternion.identity);
			break;
		case PowerUpType.SwitchControlOthers:
			// Each Others kind loads its own prefab with an Others suffix. For example,
			// SwitchControlOthers loads PowerUpSwitchOthers while SwitchControlMe below loads
			// PowerUpSwitch.
			powerUp = (GameObject)Instantiate (Resources.Load ("PowerUps/PowerUpSwitchOthers", (typeof(GameObject))), new Vector3 (x, y, 9), Quaternion.identity);
			break;
		case PowerUpType.SwitchControlMe:
			powerUp = (GameObject)Instantiate (Resources.Load ("PowerUps/PowerUpSwitch", (typeof(GameObject))), new Vector3 (x, y, 9), Quaternion.identity);
			break;
		case PowerUpType.GravityMe:
			powerUp = (GameObject)Instantiate (Resources.Load ("PowerUps/PowerUpGravity", (typeof(GameObject))), new Vector3 (x, y, 9), Quaternion.identity);
			break;
		case PowerUpType.GravityOthers:
			powerUp = (GameObject)Instantiate (Resources.Load ("PowerUps/PowerUpGravityOthers", (typeof(GameObject))), new Vector3 (x, y, 9), Quaternion.identity);
			break;
		case PowerUpType.BigMe:
			powerUp = (GameObject)Instantiate (Resources.Load ("PowerUps/PowerUpBig", (typeof(GameObject))), new Vector3 (x, y, 9), Quaternion.identity);
			break;
		case PowerUpType.SmallMe:
			powerUp = (GameObject)Instantiate (Resources.Load ("PowerUps/PowerUpSmall", (typeof(GameObject))), new Vector3 (x, y, 9), Quaternion.identity);
			break;
		case PowerUpType.SmallOthers:
			powerUp = (GameObject)Instantiate (Resources.Load ("PowerUps/PowerUpSmallOthers", (typeof(GameObject))), new Vector3 (x, y, 9), Quaternion.identity);
			break;
		case PowerUpType.FlexibleMe:
			powerUp = (GameObject)Instantiate (Resources.Load ("PowerUps/PowerUpFlexible", (typeof(GameObject))), new Vector3 (x, y, 9), Quaternion.identity);
			break;
		case PowerUpType.FlexibleOthers:
			powerUp = (GameObject)Instantiate (Resources.Load ("PowerUps/PowerUpFlexibleOthers", (typeof(GameObject))), new Vector3 (x, y, 9), Quaternion.identity);
			break;
		// Attack, Defense, Kick and the three skulls have no Me or Others variant. Each loads the
		// prefab named PowerUp plus the enum name.
		case PowerUpType.Attack:
			powerUp = (GameObject)Instantiate (Resources.Load ("PowerUps/PowerUpAttack", (typeof(GameObject))), new Vector3 (x, y, 9), Quaternion.identity);
			break;
		case PowerUpType.Defense:
			powerUp = (GameObject)Instantiate (Resources.Load ("PowerUps/PowerUpDefense", (typeof(GameObject))), new Vector3 (x, y, 9), Quaternion.identity);
			break;
		case PowerUpType.Kick:
			powerUp = (GameObject)Instantiate (Resources.Load ("PowerUps/PowerUpKick", (typeof(GameObject))), new Vector3 (x, y, 9), Quaternion.identity);
			break;
		case PowerUpType.Skull1:
			powerUp = (GameObject)Instantiate (Resources.Load ("PowerUps/PowerUpSkull1", (typeof(GameObject))), new Vector3 (x, y, 9), Quaternion.identity);
			break;
		case PowerUpType.Skull2:
			powerUp = (GameObject)Instantiate (Resources.Load ("PowerUps/PowerUpSkull2", (typeof(GameObject))), new Vector3 (x, y, 9), Quaternion.identity);
			break;
		case PowerUpType.Skull3:
			powerUp = (GameObject)Instantiate (Resources.Load ("PowerUps/PowerUpSkull3", (typeof(GameObject))), new Vector3 (x, y, 9), Quaternion.identity);
			break;
		}
	}
}
