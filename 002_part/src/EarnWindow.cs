using UnityEngine;

/// <summary>
/// Tells the player how coins are earned; OK closes it.
/// </summary>
public class EarnWindow : BaseWindow{

	public EarnWindow(Rect rect, MenuScreen menuScreen)
		: base(rect)
	{
	}

	public override void drawContent(int windowID)
	{
		caption = Menu.Instance.Lang.GetString ("earn_coins");
		GUILayout.Space (20*ratio);
		GUILayout.Label (Menu.Instance.Lang.GetString ("earn_coins_msg"), labelStyle, GUILayout.Width (260*ratio), GUILayout.Height (124*ratio));
		GUILayout.Space (10*ratio);
		if (GUILayout.Button ("OK", GUILayout.Width (260 * ratio), GUILayout.Height(57*ratio))) {
			Showing = false;
		}
	}
}
