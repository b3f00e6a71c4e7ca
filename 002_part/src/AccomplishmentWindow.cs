using UnityEngine;

/// <summary>
/// Congratulates on a completed season, a medal or a title and shows the coins it brought; the
/// caller calls SetAccomplishment before showing it.
/// </summary>
public class AccomplishmentWindow : BaseWindow{

	public const int COMPLETED = 0, MEDAL = 1, TITLE = 2;

	private string[] messages = new string[] { "season_completed", "medal_won", "title_won" };
	private Texture2D[] icons;
	private Texture2D coinsIcon;
	private int accomplishment;
	private float coins;

	public AccomplishmentWindow(Rect rect, MenuScreen menuScreen, Texture2D coinsIcon, Texture2D xpIcon)
		: base(rect)
	{
		this.coinsIcon = coinsIcon;
		icons = new Texture2D[] {
			(Texture2D)Resources.Load("Icons/i_prog_completed_t", typeof(Texture2D)),
			(Texture2D)Resources.Load("Icons/i_prog_medal_t", typeof(Texture2D)),
			(Texture2D)Resources.Load("Icons/i_prog_belt_t", typeof(Texture2D))};
	}

	public override void drawContent(int windowID)
	{
		caption = Menu.Instance.Lang.GetString ("congratulations");
		GUILayout.Space (20*ratio);
		GUILayout.Label (icons[accomplishment], iconStyle, GUILayout.Width (260*ratio), GUILayout.Height (57*ratio));
		GUILayout.Label (Menu.Instance.Lang.GetString (messages[accomplishment]), labelStyle, GUILayout.Width (260*ratio), GUILayout.Height (80*ratio));
		GUILayout.Space (10*ratio);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(new GUIContent(" +" + coins, coinsIcon), Menu.Instance.frameWhiteStyle, GUILayout.Width(80 * ratio), GUILayout.Height(57 * ratio));
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space (10*ratio);
		OkButton ();
	}

	/// <summary>
	/// accomplishment is COMPLETED, MEDAL or TITLE; coins is the reward already given for it.
	/// </summary>
	public void SetAccomplishment(int accomplishment, float coins)
	{
		this.accomplishment = accomplishment;
		this.coins = coins;
	}
}
