/*
 * Streams the poses of the Rigidbody2D parts under this object through Photon and replays them on
 * remote copies as a timed queue of snapshots. On a write, the sender puts a counter, the time
 * since its previous send and each part's position and angle into the stream. The reader turns
 * these into a TimeQueueRagdollPositionItem and queues it. Update then, on views this client does
 * not own, dequeues snapshots once their delay has elapsed and interpolates the parts from the
 * previous snapshot to the current one. Sending and reading are gated on the local player's
 * PlayerId.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PhotonSynchronizePlayers2 : Photon.MonoBehaviour
{
    private float receivedFirstTime;
    private float lastUsedPositionTime;
    /// <summary>
    /// Snapshot being moved toward; null until SyncedMovement takes the first one, which keeps the
    /// interpolation at the end of SyncedMovement from running.
    /// </summary>
    private TimeQueueRagdollPositionItem ragdollPosition;
    /// <summary>
    /// Snapshot being moved from; equal to ragdollPosition right after the first one is taken.
    /// </summary>
    private TimeQueueRagdollPositionItem lastRagdollPosition;
    /// <summary>
    /// Running lateness in seconds; it grows each time a snapshot is taken late and is spent by
    /// skipping ahead in the queue.
    /// </summary>
    private float accDelay;
    private float lastSentTime;
    private float lastReceivedTime;
    private float syncDelay;
    private float syncTime;
    private int lastReceivedId;
    private TimeQueueRagdollPositionItem lastReceivedRagdollPos;
    private int id;

    private ArrayList partsRigidbodies = new ArrayList();
    private ArrayList partsColliders = new ArrayList();

    /// <summary>
    /// Stays true until SyncedMovement takes its first snapshot, which starts playback without
    /// waiting for any delay.
    /// </summary>
    private bool receivedFirst = true;
    /// <summary>
    /// Cleared on the first received packet, whose arrival time feeds the debug logs in
    /// SyncedMovement.
    /// </summary>
    private bool waitingForFirst = true;

    private Queue<TimeQueueRagdollPositionItem> ragdollPositions = new Queue<TimeQueueRagdollPositionItem>();

    void Start()
    {
        partsRigidbodies = new ArrayList(gameObject.GetComponentsInChildren<Rigidbody2D>());
        partsColliders = new ArrayList(gameObject.GetComponentsInChildren<Collider2D>());
    }

    void Update()
    {
        if (!photonView.isMine)
        {
            SyncedMovement();
        }
    }


    private void SyncedMovement()
    {
        // Measured before lastUsedPositionTime may be reset below, so on a frame that switches
        // snapshot it still counts time since the previous switch.
        syncTime = Time.time - lastUsedPositionTime;

        if (receivedFirst)
        {
            if (ragdollPositions.Count > 0)
                Debug.Log("sync first " + (Time.time - receivedFirstTime));
            if(ragdollPositions.Count > 0)
            {
                ragdollPosition = ragdollPositions.Dequeue();

                lastRagdollPosition = ragdollPosition;

                lastUsedPositionTime = Time.time;
                syncDelay = ragdollPosition.Delay;
                receivedFirst = false;
                Debug.Log("sync second " + (Time.time - receivedFirstTime));
            }
        }
        else
        {
            // ragdollPosition is set here, since receivedFirst only turns false after a dequeue;
            // an empty queue past the current delay is only logged.
            if (ragdollPositions.Count == 0 && ragdollPosition.Delay <= Time.time - lastUsedPositionTime)
            {
                Debug.Log("no position");
            }

            if (ragdollPositions.Count > 0 && ragdollPositions.Peek().Delay <= Time.time - lastUsedPositionTime)
            {
                lastRagdollPosition = ragdollPosition;

                ragdollPosition = ragdollPositions.Dequeue();

                // Adds how late the snapshot is against its arrival and against the previous
                // switch. Example: Delay 0.1, received at 1.0, previous switch at 1.1 and now 1.25
                // give 0.15 + 0.05 = 0.2.
                accDelay += Time.time - ragdollPosition.Received - ragdollPosition.Delay + Time.time - lastUsedPositionTime - ragdollPosition.Delay;

                syncDelay = ragdollPosition.Delay;

                // When the lateness covers the next snapshot's delay, that one is taken too and
                // the interval widened. With 0.2 accumulated and a next Delay of 0.1, accDelay
                // drops to 0.1 and syncDelay becomes 0.2.
                if (ragdollPositions.Count > 0 && ragdollPositions.Peek().Delay <= accDelay)
                {
                    ragdollPosition = ragdollPositions.Dequeue();

                    accDelay -= ragdollPosition.Delay;

                    Debug.Log("more positions");

                    syncDelay += ragdollPosition.Delay;
                }

                lastUsedPositionTime = Time.time;
               

               
            }

            
        }

        if (ragdollPosition == null) return;

        int i = 0;
        // Fraction of the current interval elapsed; at 1 or more nothing is moved, so parts stay
        // at their last interpolated pose.
        float syncValue = syncTime / syncDelay;

        foreach (Rigidbody2D part in partsRigidbodies)
        {
            if (syncValue < 1)
            {
                // Entries equal to the zero vector or the all-zero quaternion leave that part
                // untouched.
                if (!ragdollPosition.Positions[i].Equals(new Vector3()))
                {
                    part.transform.position = Vector3.Lerp(lastRagdollPosition.Positions[i], ragdollPosition.Positions[i], syncValue);
                }

                if (!ragdollPosition.Quaternions[i].Equals(new Quaternion()))
                {
                    part.transform.rotation = Quaternion.Lerp(lastRagdollPosition.Quaternions[i], ragdollPosition.Quaternions[i], syncValue);
                }
            }

            i++;
        }
    }


    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            // The counter advances on every write, including those skipped below, so the reader
            // sees gaps in ids.
            id++;

            if (GameController.Instance.Player.PlayerId > 1) return;
            
            stream.SendNext(id);
            // Seconds since this component's previous send; the reader uses it as the snapshot's
            // playback delay.
            stream.SendNext(Time.time - lastSentTime);

            foreach (Rigidbody2D part in partsRigidbodies)
            {
                
                stream.SendNext(part.position);
                stream.SendNext(part.rotation);
            }
            lastSentTime = Time.time;
        }
        else
        {
            if (GameController.Instance.Player.PlayerId <= 1) return;

            Vector3[] posQueue = new Vector3[10];
            Quaternion[] quaterQueue = new Quaternion[10];

            int i = 0;

            // Reads must follow the write order: id, delay, then a position and angle per
            // rigidbody, so both sides must list the same parts in the same order.
            int receivedId = (int)stream.ReceiveNext();
            float delay = (float)stream.ReceiveNext();

            foreach (Rigidbody2D part in partsRigidbodies)
            {
                Vector2 pos = Vector2.zero;
                float rot = 0;
                
                pos = (Vector2)stream.ReceiveNext();
                rot = (float)stream.ReceiveNext();

                Vector3 pos3 = new Vector3(pos.x, pos.y, 9);
                
                posQueue[i] = pos3;

                
                // A received angle of exactly 0 is replaced by the part's current rotation.
                quaterQueue[i] = rot != 0 ? Quaternion.Euler(new Vector3(0, 0, rot)) : part.transform.rotation;

                i++;
            }

            TimeQueueRagdollPositionItem newRagdoll = null;

            // With no accepted previous packet, this packet is queued unconditionally.
            if (lastReceivedRagdollPos == null)
            {
                newRagdoll = new TimeQueueRagdollPositionItem(receivedId, Time.time, delay, posQueue, quaterQueue);

                ragdollPositions.Enqueue(newRagdoll);
            }

            int notReceived = receivedId - lastReceivedId;


            // Later packets are queued only if they arrive within half the previous delay plus
            // that delay per missed id, and then count the whole gap as their delay. Example:
            // previous Delay 0.1 and an id jump of 2 allow 0.25 s.
            if (notReceived >= 1 && lastReceivedRagdollPos != null && (Time.time - lastReceivedTime) < (lastReceivedRagdollPos.Delay * 0.5 + lastReceivedRagdollPos.Delay * notReceived))
            {
                newRagdoll = new TimeQueueRagdollPositionItem(receivedId,  Time.time, delay * notReceived, posQueue, quaterQueue);

                ragdollPositions.Enqueue(newRagdoll);
            }

            lastReceivedId = receivedId;
            lastReceivedTime = Time.time;

            // Null when this packet was rejected, so the next packet goes through the
            // unconditional branch above.
            lastReceivedRagdollPos = newRagdoll;

            

            if (waitingForFirst)
            {
                receivedFirstTime = Time.time;
                waitingForFirst = false;
            }
                


        }
    }
}
