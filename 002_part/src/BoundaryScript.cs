using UnityEngine;

/// <summary>
/// The level's playing area, centred on the origin: levelSize.x wide and levelSize.y high.
/// </summary>
public class BoundaryScript : MonoBehaviour {
	public Vector2 levelSize = new Vector2(20, 12);
}
