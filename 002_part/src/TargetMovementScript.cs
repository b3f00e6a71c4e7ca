using UnityEngine;

public class TargetMovementScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D c){
        ((GameControllerTutorial)GameController.Instance).TargetMovementHit();
        
        // Any trigger contact counts as a hit, and the target removes itself so a single target is
        // reported only once.
        Destroy(gameObject);
		
	}
}
