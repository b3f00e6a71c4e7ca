using UnityEngine;
using System;

/// <summary>
/// Turns a ragdoll collision into a Hit message for HitManager, or counts an obstacle hit.
/// </summary>
public class IncommingHitManager : MonoBehaviour {
    private const float MEDIUM_HIT = 100f;
    private const float BIG_HIT = 200f;
    private const float SMALL_HIT = 30f;
    private float lastHitTime;
    private float multiplier = 1f;

    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    /// <summary>
    /// Raises the collision enter2 d event.
    /// </summary>
    /// <param name="collision">Collision.</param>
    void OnCollisionEnter2D(Collision2D collision) {
        // Collisions are handled only where the player id is 0 or 1; other clients ignore them.
        if (GameController.Instance == null || GameController.Instance.Player.PlayerId > 1) {
            return;
        }
        Collider2D coll = collision.collider;
        // Only the first contact's normal sets the knockback direction.
        ContactPoint2D contact = collision.contacts[0];


        if (coll.tag.Equals("Obstacle")) {
            GameController.Instance.Report.obstaclesHit++;
            return;
        }

        Rigidbody2D thisRigidBody = contact.collider.gameObject.GetComponent<Rigidbody2D>();
        Rigidbody2D otherRigidBody = contact.otherCollider.gameObject.GetComponent<Rigidbody2D>();

        Vector2 direction = collision.contacts[0].normal;

        // Tags that do not parse as ints, such as untagged scenery, throw here, and the empty
        // catch drops the collision.
        try {
            int p1 = System.Convert.ToInt32(otherRigidBody.tag);
            int p2 = System.Convert.ToInt32(thisRigidBody.tag);

            // En quien recibe el golpe no se aplica el máximo porque ya tiene la
            // fuerza del golpe. El golpe simplemente es para la referencia de
            // daño.
            object[] args = new object[] { otherRigidBody, direction, MEDIUM_HIT * multiplier, true, p1, p2, thisRigidBody };
            // The base magnitude is MEDIUM_HIT times the multiplier set through SetHitMultiplier,
            // e.g. 100 x 1.5 = 150.
            HitManager.Instance.SendMessage("Hit", args);
        } catch {
        } finally {
        }
    }

    public void SetHitMultiplier(float multiplier) {
        this.multiplier = multiplier;
    }
}
