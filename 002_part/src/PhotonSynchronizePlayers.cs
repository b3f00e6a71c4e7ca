/*
 * Streams a ragdoll's pose through Photon and replays it on other clients with buffered
 * interpolation. The writer, whose local player id is 1 or lower, sends a counter, the time since
 * its last send, and each rigidbody's position and rotation. The reader, whose id is above 1,
 * turns each packet into a queued item. Update on views that are not owned takes items from the
 * queue as their delays pass and lerps every part between the previous and current items. Both
 * sides pair values with parts by their order from GetComponentsInChildren, so the hierarchies
 * must match.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class PhotonSynchronizePlayers : Photon.MonoBehaviour {
    ArrayList partsRigidbodies = new ArrayList();
    ArrayList partsColliders = new ArrayList();

    /// <summary>
    /// True until the first queued item has been consumed; that item serves as both endpoints, so
    /// nothing moves until a second item arrives.
    /// </summary>
    private bool receivedFirst = true;
    private bool waitingForFirst = true;
    private float receivedFirstTime;

    private Queue<TimeQueueRagdollPositionItem> ragdollPositions = new Queue<TimeQueueRagdollPositionItem>();

    private float lastUsedPositionTime; // Last time a synchronization item was used

    private TimeQueueRagdollPositionItem ragdollPosition; // Queue item used
    private TimeQueueRagdollPositionItem lastRagdollPosition;
    private float accDelay;
    private float lastSentTime;
    private float syncDelay;
    private float syncTime;

    private int lastReceivedId;
    private int id;

    void Start() {
        partsRigidbodies = new ArrayList(this.gameObject.GetComponentsInChildren<Rigidbody2D>());
        partsColliders = new ArrayList(this.gameObject.GetComponentsInChildren<Collider2D>());
    }

    void Update() {
        if (!photonView.isMine) {
            this.SyncedMovement();
        }
    }

    private void SyncedMovement() {
        // Sync
        syncTime = Time.time - lastUsedPositionTime;

        if (receivedFirst) {
            if (ragdollPositions.Count > 0) {
                UnityEngine.Debug.Log("sync first " + (Time.time - receivedFirstTime));
            }
            if (ragdollPositions.Count > 0) {
                ragdollPosition = ragdollPositions.Dequeue();
                lastRagdollPosition = ragdollPosition;
                lastUsedPositionTime = Time.time;
                syncDelay = ragdollPosition.Delay;
                receivedFirst = false;
                UnityEngine.Debug.Log("sync second " + (Time.time - receivedFirstTime));
            }
        } else {
            if (ragdollPositions.Count == 0 && ragdollPosition.Delay <= Time.time - lastUsedPositionTime) {
                UnityEngine.Debug.Log("no position");
            }
            // The next item becomes current once its sender-side interval has passed since the
            // last switch.
            if (ragdollPositions.Count > 0 && ragdollPositions.Peek().Delay <= Time.time - lastUsedPositionTime) {
                // Move the current position to the last one.
                lastRagdollPosition = ragdollPosition;
                // Get a new position, the one that comes next in the queue
                ragdollPosition = ragdollPositions.Dequeue();
                // accDelay is the delay we accumulated between updates not used
                accDelay = accDelay + (Time.time - ragdollPosition.Received - ragdollPosition.Delay) + ((Time.time - lastUsedPositionTime) - ragdollPosition.Delay);
                float delay2 = Time.time - ragdollPosition.Received;
                float delay1 = ragdollPosition.Delay;

                // At most one extra item is skipped per frame when its delay fits the accumulated
                // lateness. With 0.07 banked and a next Delay of 0.05, it is skipped and 0.02
                // remains. lastRagdollPosition stays the older item, so the lerp spans the skipped
                // step.
                if (ragdollPositions.Count > 0 && ragdollPositions.Peek().Delay <= accDelay) {   // Check the next item of the queue is inside your delay
                    ragdollPosition = ragdollPositions.Dequeue(); // Get a new position
                    accDelay -= ragdollPosition.Delay;
                    UnityEngine.Debug.Log("more positions");
                }

                lastUsedPositionTime = Time.time;
                syncDelay = ragdollPosition.Delay;
                if (GameController.Instance.Player.PlayerId > 1) {
                    UnityEngine.Debug.Log("sync" + ragdollPositions.Count + " " + accDelay + " " + delay2 + " " + delay1 + " " + (Time.time - lastUsedPositionTime - ragdollPosition.Delay));
                }
                UnityEngine.Debug.Log("sync good");
            }
        }

        if (ragdollPosition == null) {
            return;
        }

        int i = 0;
        // Once delta reaches 1, or syncDelay is 0 and delta becomes infinite, parts keep their
        // last transforms until the next switch.
        float delta = syncTime / syncDelay;
        foreach (Rigidbody2D ridigBody in partsRigidbodies) {
            if (delta < 1) {
                // All-zero entries are skipped; for Quaternion, the default value is all zeros,
                // not the identity.
                if (!ragdollPosition.Positions[i].Equals(new Vector3())) {
                    ridigBody.transform.position = Vector3.Lerp(lastRagdollPosition.Positions[i], ragdollPosition.Positions[i], delta);
                }

                if (!ragdollPosition.Quaternions[i].Equals(new Quaternion())) {
                    ridigBody.transform.rotation = Quaternion.Lerp(lastRagdollPosition.Quaternions[i], ragdollPosition.Quaternions[i], delta);
                }
            }
            i++;
        }
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
        if (stream.isWriting) {
            // The counter advances even on clients that then return without sending.
            id++;
            if (GameController.Instance.Player.PlayerId > 1) {
                return;
            }
            stream.SendNext(id);
            stream.SendNext(Time.time - lastSentTime);
            foreach (Rigidbody2D ridgidBody in partsRigidbodies) {
                stream.SendNext(ridgidBody.position);
                stream.SendNext(ridgidBody.rotation);
            }

            lastSentTime = Time.time;
        } else {

            if (GameController.Instance.Player.PlayerId <= 1) {
                return;
            }
            // Sized for at most 10 parts; an eleventh rigidbody would throw when indexed.
            Vector3[] positions = new Vector3[10];
            Quaternion[] quaternions = new Quaternion[10];

            int i = 0;
            int id = (int)stream.ReceiveNext();
            float delay = (float)stream.ReceiveNext();
            foreach (Rigidbody2D ridigBody in partsRigidbodies) {
                Vector2 pos = Vector2.zero;
                float rot = 0.0f;

                pos = (Vector2)stream.ReceiveNext();
                rot = (float)stream.ReceiveNext();

                Vector3 syncNewPos = new Vector3(pos.x, pos.y, 9f);
                positions[i] = syncNewPos;
                // A rotation of exactly 0 means keep the part's current rotation.
                quaternions[i] = rot != 0.0f ? Quaternion.Euler(new Vector3(0, 0, rot)) : ridigBody.transform.rotation;
                i++;
            }
            // A gap in ids scales the delay to cover the missing packets, so ids 5 then 8 with a
            // delay of 0.1 queue 0.3. Repeated or older ids are not queued but still become
            // lastReceivedId.
            int difId = (id - this.lastReceivedId);
            if (difId == 1) {
                ragdollPositions.Enqueue(new TimeQueueRagdollPositionItem(id, Time.time, delay, positions, quaternions));
            } else if (difId > 1) {
                ragdollPositions.Enqueue(new TimeQueueRagdollPositionItem(id, Time.time, delay * difId, positions, quaternions));
            }
            this.lastReceivedId = id;
            if (waitingForFirst) {
                receivedFirstTime = Time.time;
                waitingForFirst = false;
            }

        }
    }
}
