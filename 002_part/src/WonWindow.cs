/*
 * Lays out the win statistics in two columns of three rows each, with one centred Menu button
 * below them. StatRow builds each row: a translated label on the left and a framed value on the
 * right, with flexible space between them. The Menu button hides the window before it asks the
 * controller to close the game.
 */
using UnityEngine;

/// <summary>
/// Summary after a won fight, LostWindow's twin with the coins earned and no restart.
/// </summary>
public class WonWindow : BaseWindow {

	private GameController controller;

	public WonWindow(Rect rect, GameController controller)
		: base(rect)
	{
		this.controller = controller;
		// Stat labels are left-aligned in their 120-wide cells.
		labelStyle.alignment = TextAnchor.MiddleLeft;
	}

	public override void drawContent(int windowID)
	{
		caption = controller.Lang.GetString("won");
		GUILayout.BeginArea(new Rect(10 * ratio, 67 * ratio, 240 * ratio, 412 * ratio));
		{
			StatRow("duration", FormattedDuration(controller.PlayingDelta));
			GUILayout.Space(10 * ratio);
			// Damage is a fraction, so 0.456 shows as 46%.
			StatRow("damage", Mathf.RoundToInt(controller.Damage * 100) + "%");
			GUILayout.Space(10 * ratio);
			// This GUIContent overload puts the coin icon beside the amount.
			StatRow("reward", new GUIContent(" +" + controller.Reward, controller.i_coins));
		}
		GUILayout.EndArea();
		GUILayout.BeginArea(new Rect(300 * ratio, 67 * ratio, 240 * ratio, 412 * ratio));
		{
			StatRow("max_combo", controller.Player.MaxCombo + "");
			GUILayout.Space(10 * ratio);
			StatRow("kicks", controller.Player.Kicks + "");
			GUILayout.Space(10 * ratio);
			StatRow("xp_points", new GUIContent(" +" + controller.XpPoints, controller.i_xp));
		}
		GUILayout.EndArea();
		GUILayout.BeginArea(new Rect(10 * ratio, 278 * ratio, 530 * ratio, 57 * ratio));
		{
			GUILayout.BeginHorizontal();
			{
				GUILayout.FlexibleSpace();
				if (GUILayout.Button(controller.Lang.GetString("menu"), GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
				{
					Showing = false;
					controller.CloseGame();
				}
				GUILayout.FlexibleSpace();
			}
			GUILayout.EndHorizontal();
		}
		GUILayout.EndArea();
	}

	private void StatRow(string key, string value)
	{
		StatRow(key, new GUIContent(value));
	}

	private void StatRow(string key, GUIContent value)
	{
		GUILayout.BeginHorizontal();
		{
			GUILayout.Label(controller.Lang.GetString(key), labelStyle, GUILayout.Width(120 * ratio), GUILayout.Height(57 * ratio));
			GUILayout.FlexibleSpace();
			GUILayout.Label(value, controller.frameLabelStyle, GUILayout.Width(100 * ratio), GUILayout.Height(57 * ratio));
		}
		GUILayout.EndHorizontal();
	}
}
