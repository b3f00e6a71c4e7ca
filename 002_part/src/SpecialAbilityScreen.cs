/*
 * Lets the player switch among three special abilities on one centered page that DoDrawGUI lays
 * out itself. The constructor records the saved ability both as the working selection and as
 * skillIdFormer. The back button compares the two. Only when they differ does it save the new
 * ability and set specialLvl back to 0, as the on-screen warning says. It then moves on through
 * NextScreen.
 */
using UnityEngine;

public class SpecialAbilityScreen : MenuScreen {
    /// <summary>
    /// skillIdFormer keeps the ability loaded at construction; skillId follows the grid.
    /// </summary>
    private int skillIdFormer, skillId;

    private string[] skillsLabels = new string[] { "Energy Ball", "Armor", "Invisibility" };

    public SpecialAbilityScreen()
        : base()
    {
        OnScreenChanged();

        skillId = PreferencesManager.PlayerDefinition.specialSkillId;
        skillIdFormer = skillId;
    }

    protected override void DoDrawGUI()
    {
        GUILayout.BeginArea(new Rect(Screen.width / 2 - 270 * ratio, Screen.height / 2 - 196 * ratio, 540 * ratio, 412 * ratio));
        GUILayout.Label("Select your special ability:", GUILayout.Width(530 * ratio), GUILayout.Height(57 * ratio));
        // A column count of 3 shows all three abilities on one row, and the clicked index replaces
        // skillId on each pass.
        skillId = GUILayout.SelectionGrid(skillId, skillsLabels, 3, Menu.Instance.selectionGridStyle, GUILayout.Width(530 * ratio), GUILayout.Height(67 * ratio));
        GUILayout.BeginHorizontal();
            GUILayout.Label(new GUIContent("\nrelease energy to hit an opponent", i_special_energy), Menu.Instance.specialAbilityStyle, GUILayout.Width(170 * ratio), GUILayout.Height(124 * ratio));
            GUILayout.Space(10 * ratio);
            GUILayout.Label(new GUIContent("\nturn on to protect you against hits", i_special_armor), Menu.Instance.specialAbilityStyle, GUILayout.Width(170 * ratio), GUILayout.Height(124 * ratio));
            GUILayout.Space(10 * ratio);
            GUILayout.Label(new GUIContent("\nturn on to hide from an opponent", i_special_invisibility), Menu.Instance.specialAbilityStyle, GUILayout.Width(170 * ratio), GUILayout.Height(124 * ratio));
        GUILayout.EndHorizontal();
        GUILayout.Space(10 * ratio);
        // GUIStyle is a reference type, so this changes Menu.Instance.emptyStyle itself. The color
        // is set back to black right after the warning, so later labels using that style draw in
        // black.
        GUIStyle gstyle = Menu.Instance.emptyStyle;
        gstyle.normal.textColor = new Color(0.62f, 0f, 1f);
        GUILayout.Label(new GUIContent( " If you change your special ability, your special skill level will\n restart from zero!", i_special), gstyle, GUILayout.Width(530 * ratio), GUILayout.Height(57 * ratio));
        gstyle.normal.textColor = new Color(0f, 0f, 0f);
        GUILayout.Space(10 * ratio);
        GUILayout.BeginHorizontal();
            GUILayout.Label(string.Empty);
            if (GUILayout.Button(i_back, Menu.Instance.greyButtonStyle, GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio)))
            {
                // Picking the same ability again leaves specialLvl untouched. So does picking
                // another one and switching back before leaving.
                if (skillIdFormer != skillId)
                {
                    PreferencesManager.PlayerDefinition.specialSkillId = skillId;
                    PreferencesManager.PlayerDefinition.specialLvl = 0;
                    PreferencesManager.SavePlayerDefinition();
                }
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
