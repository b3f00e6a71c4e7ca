/*
 * Shows a list of special abilities next to a live fighter preview. The constructor spawns the
 * preview from a Resources prefab, dresses it from playerDef through SendMessage, and remembers
 * the saved ability. Each draw fires the selected special on the preview whenever the selection
 * changes. Until specials are unlocked for 10 gold, only the first six abilities can be picked.
 * Back saves a changed choice and resets the preview, and OnScreenLeave destroys it.
 */
using UnityEngine;

public class SpecialAbilityScreen2 : MenuScreen
{
    private int skillIdFormer, skillId;
    private GameObject playerGameObject;
    /// <summary>
    /// Starts at -1 so the first DoDrawGUI pass fires the special for the saved ability, unless
    /// that saved id is itself -1.
    /// </summary>
    private int skillIdPrevious = -1;

    private string[] skillsLabels = new string[] { Menu.Instance.Lang.GetString("energy_ball"), Menu.Instance.Lang.GetString("armor"), Menu.Instance.Lang.GetString("invisibility"), Menu.Instance.Lang.GetString("fire_punch"), Menu.Instance.Lang.GetString("big"), Menu.Instance.Lang.GetString("bolt"), Menu.Instance.Lang.GetString("electric_missle"), Menu.Instance.Lang.GetString("wind"), Menu.Instance.Lang.GetString("poison") };
    private string[] skillsLabels1 = new string[] { Menu.Instance.Lang.GetString("energy_ball"), Menu.Instance.Lang.GetString("armor"), Menu.Instance.Lang.GetString("invisibility"), Menu.Instance.Lang.GetString("fire_punch"), Menu.Instance.Lang.GetString("big"), "bolt" };
    private string[] skillsLabels2 = new string[] { "electric missle", "wind", "poison" };

    public SpecialAbilityScreen2()
        : base()
    {
        OnScreenChanged();

        skillId = PreferencesManager.PlayerDefinition.specialSkillId;
        skillIdFormer = skillId;

        // SendMessage calls the named method on the spawned object's components. A name with no
        // receiver logs an error instead of throwing.
        playerGameObject = (GameObject)Object.Instantiate(Resources.Load("RagdollPhotonColor4New", typeof(GameObject)), new Vector3(3, 0, 0), new Quaternion());
        playerGameObject.SendMessage("SetFillColor", playerDef.fillClr);
        playerGameObject.SendMessage("SetOutlineColor", playerDef.outlineClr);
        playerGameObject.SendMessage("SetHats", playerDef.hatEqupId);
        playerGameObject.SendMessage("SetGloves", playerDef.glowesEqupId);
        playerGameObject.SendMessage("SetShorts", playerDef.shortsEqupId);

        // Instantiate names the copy with a (Clone) suffix, so it is given a fixed name here.
        playerGameObject.name = "pgo";

        // Invoke runs SetFighterLife on Menu after a 0.1 second delay rather than at once.
        Menu.Instance.Invoke("SetFighterLife", 0.1f);
    }

    protected override void DoDrawGUI()
    {
        base.DoDrawGUI();

        // Fires only when the selection changes, so the effect plays once per new pick instead of
        // on every GUI pass.
        if (skillIdPrevious != skillId)
        {
            playerGameObject.SendMessage("FireSpecial", skillId);
            skillIdPrevious = skillId;
        }
    }

    protected override void LeftColumn()
    {
        if (PreferencesManager.PlayerDefinition.specialsEnabled)
        {
            // Nine cells in one column 402*ratio tall give each cell about 44.7*ratio.
            skillId = GUILayout.SelectionGrid(skillId, skillsLabels, 1, Menu.Instance.selectionGridStyle, GUILayout.Width(260 * ratio), GUILayout.Height(402 * ratio));
        }
        else
        {
            // Six cells in 268*ratio plus three in 134*ratio keep the same cell height and the
            // same 402*ratio total as the unlocked list.
            skillId = GUILayout.SelectionGrid(skillId, skillsLabels1, 1, Menu.Instance.selectionGridStyle, GUILayout.Width(260 * ratio), GUILayout.Height(268 * ratio));

            GUI.enabled = false;
            // Drawn disabled and with -1, so no cell is highlighted. Its return value is
            // discarded, so these three can't be chosen.
            GUILayout.SelectionGrid(-1, skillsLabels2, 1, Menu.Instance.selectionGridStyle, GUILayout.Width(260 * ratio), GUILayout.Height(134 * ratio));
            GUI.enabled = true;
        }
        GUILayout.Space(10 * ratio);
    }

    protected override void RightColumn()
    {
        if (!PreferencesManager.PlayerDefinition.specialsEnabled)
        {
            if (!GLCostCalculator.haveEnoughGold(10))
            {
                GUI.enabled = false;
            }

            // Needs 10 gold. The click takes the gold from PlayerDefinition directly, unlocks the
            // full list and saves.
            if (GUILayout.Button(new GUIContent(" " + (10) + " - " + Menu.Instance.Lang.GetString("enable_specials"), Images.Instance.i_gold), GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
            {
                PreferencesManager.PlayerDefinition.gold -= 10;
                PreferencesManager.PlayerDefinition.specialsEnabled = true;
                PreferencesManager.SavePlayerDefinition();
                InfinarioController.Instance.ReportSpecialsUnlock();
            }

            GUI.enabled = true;

            GUILayout.Space(20 * ratio);
        }
        else
        {
            // 77 equals the 57 button plus the 20 space of the locked branch, so the label below
            // sits at the same height either way.
            GUILayout.Space(77 * ratio);
        }

        GUILayout.Space(201 * ratio);

        GUILayout.Label(new GUIContent(Menu.Instance.Lang.GetString("select_special"), i_special), GUILayout.Width(530 * ratio), GUILayout.Height(57 * ratio));
    }

    protected override void OnScreenLeave()
    {
        Object.Destroy(playerGameObject);
    }

    protected override void OnScreenChanged()
    {
    }

    override protected void ActionsArea()
    {
        if (GUILayout.Button(i_back, Menu.Instance.greyButtonStyle, GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio)))
        {
            if (playerDef.menuTutorialStage == 3)
            {
                playerDef.menuTutorialStage = 4;
            }
            // Only the ability id is saved here; specialLvl is kept when the ability changes.
            if (skillIdFormer != skillId)
            {
                PreferencesManager.PlayerDefinition.specialSkillId = skillId;
                PreferencesManager.SavePlayerDefinition();
            }
            // Resets the preview fighter before returning to the previous screen.
            playerGameObject.SendMessage("Reset");
            PreviousScreen();
        }
    }
}
