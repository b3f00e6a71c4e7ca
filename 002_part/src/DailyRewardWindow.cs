using UnityEngine;

/// <summary>
/// Tells the player about the daily coins. Menu.checkMatchesRemaining has already added them; this
/// window only shows the amount.
/// </summary>
public class DailyRewardWindow : BaseWindow{

	private int coins;

	public DailyRewardWindow(Rect rect, MenuScreen menuScreen)
		: base(rect)
	{
		// Menu.Start builds the screen just before checkMatchesRemaining grants lvl * 5 + 20, so the
		// level read here is the one the reward was counted from.
		coins = PreferencesManager.PlayerDefinition.lvl * 5 + 20;
	}

	public override void drawContent(int windowID)
	{
		caption = Menu.Instance.Lang.GetString ("daily_reward");
		GUILayout.Space (20*ratio);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(new GUIContent(" +" + coins, Images.Instance.i_money), Menu.Instance.frameWhiteStyle, GUILayout.Width(80 * ratio), GUILayout.Height(57 * ratio));
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space (20*ratio);
		OkButton ();
	}
}
