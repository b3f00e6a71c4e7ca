/*
 * Shows the settings page as two columns plus a back action. The left column binds the sound,
 * music and vibration toggles straight to playerDef on each GUI pass. The right column keeps the
 * control scheme and special-button side as local indices, which the constructor loads from
 * PreferencesManager.PlayerDefinition. Only the Back button copies those two indices back and
 * saves the player definition before returning to the previous screen. The constructor also asks
 * the ads manager to preload a rewarded ad.
 */
using UnityEngine;

public class SettingsScreen : MenuScreen
{
    /// <summary>
    /// Grid index into controls: 0 is touch-to-move and 1 is joystick, following the array order.
    /// </summary>
    int selectedControlsIndex;
    int selectedSpecialSideIndex;
    /// <summary>
    /// These labels are looked up once, when the screen object is built. A language change made
    /// later shows only after a new SettingsScreen is created.
    /// </summary>
    string[] controls = new string[] { Menu.Instance.Lang.GetString("touch_to_move"), Menu.Instance.Lang.GetString("joystick") };
    string[] specialSide = new string[] { Menu.Instance.Lang.GetString("left"), Menu.Instance.Lang.GetString("right") };

public SettingsScreen()
        : base()
    {
        OnScreenChanged();
        // Seeds both grids from the saved definition, so the page opens showing the current
        // choices.
        selectedControlsIndex = PreferencesManager.PlayerDefinition.controls;
        selectedSpecialSideIndex = PreferencesManager.PlayerDefinition.specialControlSide;
        AdsManagerFyber.Instance.PreloadRewarded();
    }

    override protected void OnScreenChanged()
    {
    }

    override protected void LeftColumn()
    {
        GUILayout.Label(string.Empty, Menu.Instance.emptyStyle, GUILayout.Height(57 * ratio));
        GUILayout.Space(10 * ratio);
        GUILayout.BeginHorizontal();
        GUILayout.Space(60 * ratio);
        // Toggle returns the new state on each pass. Assigning it to playerDef is the only way
        // these three flags change here, and no save call follows in this file.
        playerDef.sound = GUILayout.Toggle(playerDef.sound, string.Empty, GUILayout.Width(64 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.Space(10 * ratio);
        GUILayout.Label(Menu.Instance.Lang.GetString("sound_effects"), Menu.Instance.emptyStyle, GUILayout.Width(190 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.EndHorizontal();
        GUILayout.Space(10 * ratio);
        GUILayout.BeginHorizontal();
        GUILayout.Space(60 * ratio);
        playerDef.music = GUILayout.Toggle(playerDef.music, string.Empty, GUILayout.Width(64 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.Space(10 * ratio);
        GUILayout.Label(Menu.Instance.Lang.GetString("music"), Menu.Instance.emptyStyle, GUILayout.Width(190 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.EndHorizontal();
        GUILayout.Space(10 * ratio);
        GUILayout.BeginHorizontal();
        GUILayout.Space(60 * ratio);
        playerDef.vibrate = GUILayout.Toggle(playerDef.vibrate, string.Empty, GUILayout.Width(64 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.Space(10 * ratio);
        GUILayout.Label(Menu.Instance.Lang.GetString("vibrations"), Menu.Instance.emptyStyle, GUILayout.Width(190 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.EndHorizontal();
        GUILayout.Space(10 * ratio);
        GUILayout.Label(string.Empty, Menu.Instance.emptyStyle, GUILayout.Height(57 * ratio));
        GUILayout.Space(10 * ratio);
		GUILayout.Label("Sample Games 2016" + Menu.Instance.Lang.GetString("translation"), Menu.Instance.emptyStyle, GUILayout.Height(57 * ratio));
        GUILayout.Space(10 * ratio);
    }

    override protected void RightColumn()
    {
        GUILayout.Label("Controls:", Menu.Instance.emptyStyle, GUILayout.Height(57 * ratio));
        GUILayout.Space(10 * ratio);
        // Using controls.Length as the column count keeps both options on one row 260*ratio wide,
        // so each cell is about 130*ratio.
        selectedControlsIndex = GUILayout.SelectionGrid(selectedControlsIndex, controls, controls.Length, Menu.Instance.selectionGridStyle, GUILayout.Width(260 * ratio), GUILayout.Height(67 * ratio));
        GUILayout.Space(10 * ratio);
        GUILayout.Label("Special button position:", Menu.Instance.emptyStyle, GUILayout.Height(57 * ratio));
        GUILayout.Space(10 * ratio);
        // Index 0 is left and 1 is right, following the order of specialSide.
        selectedSpecialSideIndex = GUILayout.SelectionGrid(selectedSpecialSideIndex, specialSide, specialSide.Length, Menu.Instance.selectionGridStyle, GUILayout.Width(260 * ratio), GUILayout.Height(67 * ratio));
        GUILayout.Space(10 * ratio);
        GUILayout.Label(string.Empty, Menu.Instance.emptyStyle, GUILayout.Height(57 * ratio));
        GUILayout.Space(10 * ratio);
        GUILayout.BeginHorizontal();
        GUILayout.Label(string.Empty);

        GUILayout.EndHorizontal();
    }

    override protected void ActionsArea()
    {
        if (GUILayout.Button(i_back, Menu.Instance.greyButtonStyle, GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio)))
        {
            // Until this click the two choices live only in this screen's fields; here they are
            // written and saved together.
            PreferencesManager.PlayerDefinition.controls = selectedControlsIndex;
            PreferencesManager.PlayerDefinition.specialControlSide = selectedSpecialSideIndex;
            PreferencesManager.SavePlayerDefinition();
            PreviousScreen();
        }
    }
}
