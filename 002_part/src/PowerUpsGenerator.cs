using UnityEngine;
using System;

/// <summary>
/// Every few seconds of play, unless the tournament rules out power-ups, spawns a random power-up
/// at a random spot inside the boundaries. Subclasses create the objects.
/// </summary>
public abstract class PowerUpsGenerator : MonoBehaviour {
	public float interval = 8f;

	private float delta = 0f;
	private Vector2 levelSize;

	void Start() {
		levelSize = GameObject.Find("Boundaries").GetComponent<BoundaryScript>().levelSize;
	}

	void Update() {
		GameController controller = GameController.Instance;
		if (controller.State != GameController.GameState.PLAYING || controller.PowerUpsDisabled) {
			return;
		}
		delta += Time.deltaTime;
		if (delta < interval) {
			return;
		}
		delta = 0f;
		PowerUpType type = (PowerUpType)UnityEngine.Random.Range(0, Enum.GetValues(typeof(PowerUpType)).Length);
		CreatePowerUpObjects(type, UnityEngine.Random.Range(-levelSize.x / 2, levelSize.x / 2), UnityEngine.Random.Range(-levelSize.y / 2, levelSize.y / 2));
	}

	protected abstract void CreatePowerUpObjects(PowerUpType type, float x, float y);
}
