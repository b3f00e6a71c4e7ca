/*
 * Runs the first-time profile setup on one centered page: the player types a nickname and picks
 * one of three special abilities. Both values are held in this screen's fields until Continue is
 * clicked. Continue copies them into PreferencesManager.PlayerDefinition and saves. It then stores
 * a fresh tournament progress created with 0 and moves on through NextScreen. DoDrawGUI lays out
 * every control itself, and the column overrides are left empty.
 */
using UnityEngine;

public class ProfileScreen : MenuScreen
{
    /// <summary>
    /// Index into skillsLabels. 0 selects the first entry, and the SelectionGrid below writes the
    /// clicked index back on every GUI pass.
    /// </summary>
    private int skillId = 0;
    private string nick = "Nickname";

    private string[] skillsLabels = new string[] { "Energy Ball", "Armor", "Invisibility"};

    public ProfileScreen() : base()
    {
        OnScreenChanged();
    }

    protected override void DoDrawGUI()
    {
        // The area is 540*ratio wide and starts 270*ratio left of the screen middle, so it is
        // centered horizontally. At ratio 1 on a 1920-wide screen it spans x 690 to 1230.
        GUILayout.BeginArea(new Rect(Screen.width / 2 - 270 * ratio, Screen.height / 2 - 196 * ratio, 540 * ratio, 412 * ratio));
            GUILayout.BeginHorizontal();
                GUILayout.Label("Enter your nickname:", GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio));
                GUILayout.Space(10 * ratio);
                // TextField returns the edited text on every GUI pass, so nick must be reassigned
                // or the typing would be lost.
                nick = GUILayout.TextField(nick, GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio));
            GUILayout.EndHorizontal();
            GUILayout.Label("Select your special ability:", GUILayout.Width(530 * ratio), GUILayout.Height(57 * ratio));
            // A column count of 3 puts all three labels in one row, above the three matching
            // description icons drawn next.
            skillId = GUILayout.SelectionGrid(skillId, skillsLabels, 3, Menu.Instance.selectionGridStyle, GUILayout.Width(530 * ratio), GUILayout.Height(67 * ratio));
            GUILayout.BeginHorizontal();
                GUILayout.Label(new GUIContent("\nrelease energy to hit an opponent", i_special_energy), Menu.Instance.specialAbilityStyle, GUILayout.Width(170 * ratio), GUILayout.Height(124 * ratio));
                GUILayout.Space(10 * ratio);
                GUILayout.Label(new GUIContent("\nturn on to protect you against hits", i_special_armor), Menu.Instance.specialAbilityStyle, GUILayout.Width(170 * ratio), GUILayout.Height(124 * ratio));
                GUILayout.Space(10 * ratio);
                GUILayout.Label(new GUIContent("\nturn on to hide from an opponent", i_special_invisibility), Menu.Instance.specialAbilityStyle, GUILayout.Width(170 * ratio), GUILayout.Height(124 * ratio));
            GUILayout.EndHorizontal();
            GUILayout.Space(10 * ratio);
            GUILayout.BeginHorizontal();
                GUILayout.Label("Special ability could be changed later.", Menu.Instance.emptyStyle, GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio));
                GUILayout.Space(10 * ratio);
                if (GUILayout.Button("Continue", Menu.Instance.yellowButtonStyle, GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
                {
                    // Nothing is persisted before this click; until then the edits live only in
                    // this instance's fields.
                    PreferencesManager.PlayerDefinition.nick = nick;
                    PreferencesManager.PlayerDefinition.specialSkillId = skillId;
                    PreferencesManager.SavePlayerDefinition();

                    // A new progress object is built with 0 and saved, which replaces whatever
                    // tournament progress was stored before.
                    MultiplayerTournamentProgress tournamentProgress = new MultiplayerTournamentProgress(0);
                    PreferencesManager.SaveMultiplayerTournamentProgress(tournamentProgress);

                    NextScreen(new FighterScreen(), new MainMenuScreen());
                }
            GUILayout.EndHorizontal();
        GUILayout.EndArea();
    }

    protected override void LeftColumn()
    {
    }

    protected override void RightColumn()
    {
    }

    protected override void OnScreenChanged()
    {
    }
}
