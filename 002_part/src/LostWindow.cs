/*
 * Draws the summary shown after a lost match: two columns of stats and a button row that either
 * restarts the match or returns to the menu. Every value is read from the game controller during
 * each draw and is not cached, so it reflects the controller's current state. The restart button
 * is drawn only when the constructor was told a restart is available.
 */
using UnityEngine;
using System.Text;

public class LostWindow : BaseWindow{

    private GameController controller;
    private bool restartAvailable;
    
    public LostWindow(Rect rect, GameController controller, bool restartAvailable)
        : base(rect)
    {
        this.controller = controller;
        // Left alignment on the inherited label style keeps stat names flush left, while each
        // value sits in its own label at the right of the row.
        labelStyle.alignment = TextAnchor.MiddleLeft;
        this.restartAvailable = restartAvailable;
    }
    
    public override void drawContent(int windowID)
    {
        caption = controller.Lang.GetString("lost");
        // The left column is a fixed area at x 10 and width 240, both scaled by ratio. In each row
        // a FlexibleSpace pushes the value label away from the name label.
        GUILayout.BeginArea(new Rect(10 * ratio, 67 * ratio, 240*ratio, 412*ratio));
        {
            GUILayout.BeginHorizontal();
            {
                GUILayout.Label(controller.Lang.GetString("duration"), labelStyle, GUILayout.Width(160 * ratio), GUILayout.Height(57 * ratio));
                GUILayout.FlexibleSpace();
                // Playing time goes through FormattedDuration before display instead of being
                // shown raw.
                GUILayout.Label(FormattedDuration(controller.PlayingDelta), controller.frameLabelStyle, GUILayout.Width(70 * ratio), GUILayout.Height(57 * ratio));
            }
            GUILayout.EndHorizontal();
            GUILayout.Space(10*ratio);
            GUILayout.BeginHorizontal();
            {
                GUILayout.Label(controller.Lang.GetString("damage"), labelStyle, GUILayout.Width(160 * ratio), GUILayout.Height(57 * ratio));
                GUILayout.FlexibleSpace();
                // Damage is a fraction: 0.456 becomes RoundToInt(45.6) = 46 and is shown as "46%".
                GUILayout.Label(Mathf.RoundToInt(controller.Damage * 100) + "%", controller.frameLabelStyle, GUILayout.Width(70 * ratio), GUILayout.Height(57 * ratio));
            }
            GUILayout.EndHorizontal();
            GUILayout.Space(10 * ratio);
            GUILayout.BeginHorizontal();
            {
                GUILayout.Label(controller.Lang.GetString("reward"), labelStyle, GUILayout.Width(120 * ratio), GUILayout.Height(57 * ratio));
                GUILayout.FlexibleSpace();
                // The coin reward is always drawn as the literal " 0" next to the coin icon.
                GUILayout.Label(new GUIContent(" 0", controller.i_coins), controller.frameLabelStyle, GUILayout.Width(100 * ratio), GUILayout.Height(57 * ratio));

            }
            GUILayout.EndHorizontal();
        }
        GUILayout.EndArea();
        // The right column starts at x 300, leaving a 50-unit gap after the left column, which
        // ends at 10 + 240 = 250.
        GUILayout.BeginArea(new Rect(300 * ratio, 67 * ratio, 240 * ratio, 412 * ratio));
        {
            GUILayout.BeginHorizontal();
            {
                GUILayout.Label(controller.Lang.GetString("max_combo"), labelStyle, GUILayout.Width(160 * ratio), GUILayout.Height(57 * ratio));
                GUILayout.FlexibleSpace();
                // Concatenating an empty string turns the integer into the text the label needs.
                GUILayout.Label(controller.Player.MaxCombo + "", controller.frameLabelStyle, GUILayout.Width(70 * ratio), GUILayout.Height(57 * ratio));
            }
            GUILayout.EndHorizontal();
            GUILayout.Space(10 * ratio);
            GUILayout.BeginHorizontal();
            {
                GUILayout.Label(controller.Lang.GetString("kicks"), labelStyle, GUILayout.Width(160 * ratio), GUILayout.Height(57 * ratio));
                GUILayout.FlexibleSpace();
                GUILayout.Label(controller.Player.Kicks + "", controller.frameLabelStyle, GUILayout.Width(70 * ratio), GUILayout.Height(57 * ratio));
            }
            GUILayout.EndHorizontal();
            GUILayout.Space(10 * ratio);
            GUILayout.BeginHorizontal();
            {
                GUILayout.Label(controller.Lang.GetString("xp_points"), labelStyle, GUILayout.Width(120 * ratio), GUILayout.Height(57 * ratio));
                GUILayout.FlexibleSpace();
                // XP is shown with a leading plus and the XP icon, for example " +40".
                GUILayout.Label(new GUIContent(" +" + controller.XpPoints, controller.i_xp), controller.frameLabelStyle, GUILayout.Width(100 * ratio), GUILayout.Height(57 * ratio));

            }
            GUILayout.EndHorizontal();
        }
        GUILayout.EndArea();
        // The button row spans both columns, from x 10 to 540, at y 278. FlexibleSpace on both
        // sides centres either one or two buttons.
        GUILayout.BeginArea(new Rect(10 * ratio, 278 * ratio, 530 * ratio, 57 * ratio));
        {
            GUILayout.BeginHorizontal();
            {
                GUILayout.FlexibleSpace();
                // When restart is unavailable, only the menu button is drawn, centred on its own.
                if (restartAvailable)
                {
                    if (GUILayout.Button(controller.Lang.GetString("restart"), GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
                    {
                        // Both buttons hide the window first and then hand control to the
                        // controller.
                        Showing = false;
                        controller.RestartGame();
                    }
                    GUILayout.Space(10 * ratio);
                }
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
}
