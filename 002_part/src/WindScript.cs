using UnityEngine;
using System.Collections;

public class WindScript : MonoBehaviour {
	float size = 1.5f;
	float scale;
	float oldScale;
	Vector3 oldScaleVector;
	Vector3 scaleVector;
	SpriteRenderer spriteRenderer;

	int playerId;

	// Use this for initialization
	void Start () {
		Debug.Log("WIND");
		spriteRenderer=this.GetComponentInChildren<SpriteRenderer>();
		GameObject player = GameController.Instance.PlayerGameObject;

		ArrayList list = new ArrayList (player.GetComponentsInChildren<Collider2D> ());
		GameObject car = GameObject.Find ("Car");
		if (car != null) {
			Collider2D[] targets = car.GetComponentsInChildren<Collider2D>();	
			foreach(Collider2D c in targets){
				// The car's colliders never touch the wind, so it cannot trigger or block the
				// gust.
				Physics2D.IgnoreCollision(c, gameObject.GetComponent<Collider2D>(), true);
			}
		}


	}

	float dt;

	// Update is called once per frame
	void Update () {
		dt += Time.deltaTime;

		float t = dt / Time.fixedTime;
	}

	void FixedUpdate () {

	}
    void OnTriggerStay2D(Collider2D  c){
		// Tags hold player ids as numbers; any other tag, such as an untagged prop, is not a player
		// and is left alone.
		int hitPlayerId;
		if (c.tag == "Obstacle"|| c.tag=="Car" || playerId.ToString () == c.tag || !int.TryParse (c.tag, out hitPlayerId)) {
			return;
		}
		//if its not the player emitting the wind and it is the body then apply force.

		GLPlayer emittingPlayer = GameController.Instance.GetPlayerById (playerId);

		GLPlayer hitPlayer = GameController.Instance.GetPlayerById (hitPlayerId);

		// Only the body collider gets pushed, so other colliders sharing a player's id tag are
		// left alone.
		if (playerId.ToString () != c.tag && c.name == "Body") {
			Vector3 forceVector = hitPlayer.Position - emittingPlayer.Position;
			// Normalizing keeps the push at 1000 whatever the distance between the players.
			forceVector = forceVector.normalized * 1000;
			c.gameObject.GetComponent<Rigidbody2D> ().AddForce(forceVector);

		}
	}

	public void SetPlayerId(int playerId){
		this.playerId = playerId;
	}
}
