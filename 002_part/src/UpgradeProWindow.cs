using UnityEngine;

/// <summary>
/// Tells the player about the pro version, which has no daily match allowance; OK closes it.
/// </summary>
public class UpgradeProWindow : BaseWindow{

	public UpgradeProWindow(Rect rect)
		: base(rect)
	{
	}

	public override void drawContent(int windowID)
	{
		caption = Menu.Instance.Lang.GetString ("upgrade_pro");
		GUILayout.Space (20*ratio);
		GUILayout.Label (Menu.Instance.Lang.GetString ("upgrade_pro_msg"), labelStyle, GUILayout.Width (260*ratio), GUILayout.Height (124*ratio));
		GUILayout.Space (10*ratio);
		if (GUILayout.Button ("OK", GUILayout.Width (260 * ratio), GUILayout.Height(57*ratio))) {
			Showing = false;
		}
	}
}
