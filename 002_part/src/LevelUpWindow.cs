/*
 * Congratulates the player on a level-up with an icon, a localized "reached level" line and an OK
 * button that hides the window. The level text comes from saved player data up to level 10, and
 * from the public level field above that.
 */
using UnityEngine;

public class LevelUpWindow : BaseWindow{

    private MenuScreen menuScreen;
    public int level;
    public Texture2D levelUpIcon;

    public LevelUpWindow(Rect rect, MenuScreen menuScreen, Texture2D levelUpIcon)
        : base(rect)
    {
        this.menuScreen = menuScreen;
        this.levelUpIcon = levelUpIcon;
    }

    public override void drawContent(int windowID)
    {

        caption = Menu.Instance.Lang.GetString ("congratulations");
		GUILayout.Space (20*ratio);
		GUILayout.Label (levelUpIcon, iconStyle, GUILayout.Width (260*ratio), GUILayout.Height (57*ratio));
        // Levels 1 to 10 each have their own localized key, built as "level " plus the number; for
        // example, lvl 3 looks up "level 3".
        if (PreferencesManager.PlayerDefinition.lvl <= 10)
        {
            GUILayout.Label(Menu.Instance.Lang.GetString("reached_level") + " " + Menu.Instance.Lang.GetString("level " + PreferencesManager.PlayerDefinition.lvl), labelStyle, GUILayout.Width(260 * ratio), GUILayout.Height(80 * ratio));
        }
        else
        {
            // Above 10, the generic "level" string is followed by the public level field, for
            // example "level" then 12. That field therefore needs to hold the new level before the
            // window is drawn.
            GUILayout.Label(Menu.Instance.Lang.GetString("reached_level") + " " + Menu.Instance.Lang.GetString("level") + " " + level, labelStyle, GUILayout.Width(260 * ratio), GUILayout.Height(80 * ratio));
        }
		GUILayout.Space (10*ratio);
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("OK", GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
        {
            Showing = false;
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }
}
