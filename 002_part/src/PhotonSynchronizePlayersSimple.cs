/*
 * Mirrors a multi-part 2D body over Photon: the owner sends the position and angle of each
 * Rigidbody2D except the parts at indices 2, 3, 6 and 7, and remote copies rebuild those four from
 * the received parts. Each read stores every part's current pose as the start, the received or
 * rebuilt pose as the target, and the time since the previous read as the interpolation span.
 * Update, on views this client does not own, then moves parts from start to target over that span,
 * or snaps them to the target.
 */
using UnityEngine;
using System.Collections;

public class PhotonSynchronizePlayersSimple : Photon.MonoBehaviour
{
    private float lastSynchronizationTime;
    private float syncDelay;
    private float syncTime;

    private ArrayList partsRigidbodies = new ArrayList();
    private ArrayList partsColliders = new ArrayList();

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

    /// <summary>
    /// Per-part start and target poses indexed like partsRigidbodies; written in
    /// OnPhotonSerializeView and read each frame by SyncedMovement.
    /// </summary>
    private Vector3[] syncStartPosition = new Vector3[10];
    private Vector3[] syncEndPosition = new Vector3[10];

    private Quaternion[] syncStartQuaternion = new Quaternion[10];
    private Quaternion[] syncEndQuaternion = new Quaternion[10];

    /// <summary>
    /// Received angles in radians, used to place the rebuilt parts.
    /// </summary>
    private float[] syncEndRotation = new float[10];

    private void SyncedMovement()
    {
        // Zero until the first read, so nothing moves before any data has arrived.
        if (lastSynchronizationTime == 0) return;

        syncTime += Time.deltaTime;
        int i = 0;
        // Only part 0's jump is checked; at 2 units or more, all parts snap instead of
        // interpolating.
        float dis = Vector3.Distance(syncStartPosition[0], syncEndPosition[0]);

        foreach (Rigidbody2D part in partsRigidbodies)
        {
            float syncValue = syncTime / syncDelay;

            if (syncValue < 1 && dis < 2)
            {
                if (!syncEndPosition[i].Equals(new Vector3()))
                {
                    part.transform.position = Vector3.Lerp(syncStartPosition[i], syncEndPosition[i], syncValue);
                }

                if (!syncEndQuaternion[i].Equals(new Quaternion()))
                {
                    part.transform.rotation = Quaternion.Lerp(syncStartQuaternion[i], syncEndQuaternion[i], syncValue);
                }
            }
            else
            {
                // Snaps once the span has elapsed or on a large jump; unlike the branch above,
                // zero entries are applied too.
                part.transform.position = syncEndPosition[i];
                part.transform.rotation = syncEndQuaternion[i];
            }
            i++;
        }
    }


    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            if (!photonView.isMine) return;


            int i = 0;

            foreach (Rigidbody2D part in partsRigidbodies)
            {
                // These indices are not streamed; the reader must skip the same ones, or every
                // later ReceiveNext would take another part's values.
                if(i == 2 || i == 3 || i == 6 || i == 7)
                {
                    i++;
                    continue;
                }
                stream.SendNext(part.position);
                stream.SendNext(part.rotation);

                i++;
            }
            


        }
        else
        {
            if (photonView.isMine) return;



            int i = 0;

            foreach (Rigidbody2D part in partsRigidbodies)
            {
                if (i == 2 || i == 3 || i == 6 || i == 7)
                {
                    i++;
                    continue;
                }

                Vector2 pos = Vector2.zero;
                float rot = 0;

                pos = (Vector2) stream.ReceiveNext();
                rot = (float) stream.ReceiveNext();

                Vector3 pos3 = new Vector3(pos.x, pos.y, 9);

                // The start is the pose shown now, which may be mid-interpolation, so a new packet
                // continues from there without a jump.
                syncStartPosition[i] = part.transform.position;
                syncEndPosition[i] = pos3;

                syncStartQuaternion[i] = part.transform.rotation;
                syncEndQuaternion[i] = Quaternion.Euler(new Vector3(0, 0, rot));


                // Stored in radians for the Sin and Cos calls in the second pass.
                syncEndRotation[i] = Mathf.Deg2Rad*rot;

                i++;
            }

            // This pass must follow the first one: it builds parts 2, 3, 6 and 7 from the targets
            // just received for parts 1, 4, 5, 8 and 9.
            i = 0;
            foreach (Rigidbody2D part in partsRigidbodies)
            {
                Vector2 pos = Vector2.zero;
                float rot = 0;

                if (i == 2)
                {
                    // One anchor lies on part 1 along its rotated local up axis (-sin, cos),
                    // scaled by 1.09 × 0.25; the other lies on part 4 opposite its up axis.
                    // Example: part 1 at (0,0) and part 4 at (1,-1), both unrotated, give anchors
                    // (0, 0.2725) and (1, -1.2625), a midpoint of (0.5, -0.495) and an angle of
                    // about -56.9 - 90 = -146.9 degrees.
                    float syncStartX = syncEndPosition[1].x - 1.09f * Mathf.Sin(syncEndRotation[1]) * 0.25f;
                    float syncStartY = syncEndPosition[1].y + 1.09f * Mathf.Cos(syncEndRotation[1]) * 0.25f;

                    float syncEndX = syncEndPosition[4].x + 1.05f*Mathf.Sin(syncEndRotation[4])*0.25f;
                    float syncEndY = syncEndPosition[4].y - 1.05f * Mathf.Cos(syncEndRotation[4]) * 0.25f;

                    pos = Vector2.Lerp(new Vector2(syncStartX, syncStartY), new Vector2(syncEndX, syncEndY), 0.5f);
                    
                    // Subtracting 90 turns the part so its local up axis points from the part-1
                    // anchor toward the other anchor; adding 90, as for parts 3 and 7, points it
                    // back toward part 1.
                    rot = Mathf.Atan2(syncEndY - syncStartY, syncEndX - syncStartX)*180/Mathf.PI - 90;
                }

                if (i == 3)
                {
                    float syncStartX = syncEndPosition[1].x - 1.09f * Mathf.Sin(syncEndRotation[1]) * 0.25f;
                    float syncStartY = syncEndPosition[1].y + 1.09f * Mathf.Cos(syncEndRotation[1]) * 0.25f;

                    float syncEndX = syncEndPosition[5].x - 1.05f * Mathf.Sin(syncEndRotation[5]) * 0.25f;
                    float syncEndY = syncEndPosition[5].y + 1.05f * Mathf.Cos(syncEndRotation[5]) * 0.25f;

                    pos = Vector2.Lerp(new Vector2(syncStartX, syncStartY), new Vector2(syncEndX, syncEndY), 0.5f);

                    rot = Mathf.Atan2(syncEndY - syncStartY, syncEndX - syncStartX) * 180 / Mathf.PI + 90;
                }

                if (i == 6)
                {
                    // Parts 6 and 7 hang from an anchor on the other side of part 1, 1.73 × 0.25
                    // along its down axis.
                    float syncStartX = syncEndPosition[1].x + 1.73f * Mathf.Sin(syncEndRotation[1]) * 0.25f;
                    float syncStartY = syncEndPosition[1].y - 1.73f * Mathf.Cos(syncEndRotation[1]) * 0.25f;

                    float syncEndX = syncEndPosition[8].x + 1.45f * Mathf.Sin(syncEndRotation[8]) * 0.25f;
                    float syncEndY = syncEndPosition[8].y  -1.45f * Mathf.Cos(syncEndRotation[8]) * 0.25f;

                    pos = Vector2.Lerp(new Vector2(syncStartX, syncStartY), new Vector2(syncEndX, syncEndY), 0.5f);

                    rot = Mathf.Atan2(syncEndY - syncStartY, syncEndX - syncStartX) * 180 / Mathf.PI - 90;
                }

                if (i == 7)
                {
                    float syncStartX = syncEndPosition[1].x + 1.73f * Mathf.Sin(syncEndRotation[1]) * 0.25f;
                    float syncStartY = syncEndPosition[1].y - 1.73f * Mathf.Cos(syncEndRotation[1]) * 0.25f;

                    float syncEndX = syncEndPosition[9].x - 1.45f * Mathf.Sin(syncEndRotation[9]) * 0.25f;
                    float syncEndY = syncEndPosition[9].y + 1.45f * Mathf.Cos(syncEndRotation[9]) * 0.25f;

                    pos = Vector2.Lerp(new Vector2(syncStartX, syncStartY), new Vector2(syncEndX, syncEndY), 0.5f);

                    rot = Mathf.Atan2(syncEndY - syncStartY, syncEndX - syncStartX) * 180 / Mathf.PI + 90;
                }

                // Only the four rebuilt parts are overwritten; the received parts keep the values
                // set in the first pass.
                if (i == 2 || i == 3 || i == 6 || i == 7) 
                {
                    Vector3 pos3 = new Vector3(pos.x, pos.y, 9);

                    syncStartPosition[i] = part.transform.position;
                    syncEndPosition[i] = pos3;

                    syncStartQuaternion[i] = part.transform.rotation;
                    syncEndQuaternion[i] = Quaternion.Euler(new Vector3(0, 0, rot));
                }
                i++;

            }
            // The span is the time between the last two reads; on the first read
            // lastSynchronizationTime is 0, so the span is the whole of Time.time.
            syncTime = 0;
            syncDelay = Time.time - lastSynchronizationTime;
            lastSynchronizationTime = Time.time;
        }
    }
}
