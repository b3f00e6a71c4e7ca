using UnityEngine;

/// <summary>
/// One received snapshot of a ragdoll: every part's position and rotation, when it arrived and how
/// long it is played back.
/// </summary>
public class TimeQueueRagdollPositionItem {

	public TimeQueueRagdollPositionItem(int id, float received, float delay, Vector3[] positions, Quaternion[] quaternions) {
		Received = received;
		Delay = delay;
		Positions = positions;
		Quaternions = quaternions;
	}

	public float Received { get; private set; }
	public float Delay { get; private set; }
	public Vector3[] Positions { get; private set; }
	public Quaternion[] Quaternions { get; private set; }
}
