using UnityEngine;

/// <summary>
/// Tells the player that a new version of the game is out; OK closes it.
/// </summary>
public class UpdateWindow : BaseWindow{

	public UpdateWindow(Rect rect)
		: base(rect)
	{
	}

	public override void drawContent(int windowID)
	{
		DrawMessage ("update", "update_msg");
	}
}
