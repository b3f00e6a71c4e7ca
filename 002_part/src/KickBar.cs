/*
 * Each frame, sets this object's material cutoff from the player's kick time relative to the kick
 * charge time.
 */
using UnityEngine;

public class KickBar : MonoBehaviour {
    private void Start()
    {
    }

    private void Update()
    {
        // InverseLerp(0, 1, x) clamps the ratio to 0..1, so 0.75 over 0.5 gives 1.
        GetComponent<Renderer>().material.SetFloat("_Cutoff", Mathf.InverseLerp(0, 1, GameController.Instance.Player.kickDeltaTime / GameController.Instance.Player.kickChargeTime()));
    }
}
