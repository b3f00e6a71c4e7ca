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
		caption = Menu.Instance.Lang.GetString ("update");
		GUILayout.Space (20*ratio);
		GUILayout.Label (Menu.Instance.Lang.GetString ("update_msg"), labelStyle, GUILayout.Width (260*ratio), GUILayout.Height (124*ratio));
		GUILayout.Space (10*ratio);
		if (GUILayout.Button ("OK", GUILayout.Width (260 * ratio), GUILayout.Height(57*ratio))) {
			Showing = false;
		}
	}
}
