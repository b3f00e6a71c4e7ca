/*
 * Lets the player spend money on four fighter skills: attack and defense in the left column,
 * special and kick in the right. Each upgrade row asks GLCostCalculator for the cost of the next
 * level and disables its button when the player can't afford it. On click the row spends the
 * money, raises the level, saves the player definition and reports the upgrade. Separately, the
 * constructor decides whether a rewarded-ad boost offer may be made on this visit. LeftColumn then
 * opens offerBoostSkillsWindow once, when the player is also short of money and low on attack plus
 * defense.
 */
using UnityEngine;

public class SkillsScreen : MenuScreen
{
    /// <summary>
    /// Set only by the constructor and cleared the first time the window opens, so the offer
    /// appears at most once per screen instance.
    /// </summary>
    bool boostOffer = false;

    public SkillsScreen()
        : base()
    {
        OnScreenChanged();

        // An offer needs an ad count newer than the one the last offer was made for, and a
        // rewarded ad ready to show.
        if (playerDef.adsCounter > playerDef.lastRewardedSeen && AdsManagerFyber.Instance.IsReadyRewarded())
        {
            playerDef.boostOfferedCounter += 1;
            // Recording the current count means later visits offer nothing until adsCounter grows.
            // With adsCounter 5 and lastRewardedSeen 3 an offer is made, and lastRewardedSeen
            // becomes 5.
            playerDef.lastRewardedSeen = playerDef.adsCounter;
            PreferencesManager.SavePlayerDefinition();
            boostOffer = true;
        }
        Debug.Log(playerDef.adsCounter + " " + playerDef.lastRewardedSeen + " " + playerDef.boostOfferedCounter + " " + playerDef.boostRemaining);
    }

    override protected void OnScreenChanged()
    {
    }

    override protected void LeftColumn()
    {
        // Besides boostOffer, the window needs more than three ads counted, no boost left, at
        // least one of attack or defense unaffordable, and attack plus defense below 10. For
        // example, hitLvl 4 with defenseLvl 5 qualifies, but 5 with 5 does not.
        if (playerDef.adsCounter > 3 && playerDef.boostRemaining <= 0 && haveLittleMoney() && playerDef.boostOfferedCounter % 1 == 0 && playerDef.hitLvl + playerDef.defenseLvl < 10 && boostOffer)
        {
            offerBoostSkillsWindow.Showing = true;
            boostOffer = false;
        }

        GUILayout.Space(30 * ratio);

        GUILayout.BeginHorizontal();
        // The shown number adds the temporary boostAttack to hitLvl, while the price below uses
        // hitLvl alone. hitLvl 3 with boostAttack 2 shows 5 but charges the level-4 cost.
        GUILayout.Label(new GUIContent(" " + (playerDef.hitLvl + playerDef.boostAttack), i_attack), Menu.Instance.frameStyle, GUILayout.Width(60 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.Space(10 * ratio);
        GUILayout.Label(Menu.Instance.Lang.GetString("strength_msg"), Menu.Instance.emptyStyle, GUILayout.Width(190 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.EndHorizontal();

        GUILayout.Space(10 * ratio);

        // GUI.enabled stays false for every control drawn after this until it is set back to true,
        // so it must be reset after the button.
        if (!GLCostCalculator.haveEnoughMoney(GLCostCalculator.calculateSkillUpgradeCost(playerDef.hitLvl + 1)))
        {
            GUI.enabled = false;
        }

        // In IMGUI a Button returns true only on the pass that handles the click, so the spend
        // runs once per click. A disabled button never returns true.
        if (GUILayout.Button(new GUIContent(" " + GLCostCalculator.calculateSkillUpgradeCost(playerDef.hitLvl + 1) + " - " + Menu.Instance.Lang.GetString("upgrade"), i_coins), GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
        {
            GLCostCalculator.spendMoney(GLCostCalculator.calculateSkillUpgradeCost(playerDef.hitLvl + 1));
            // The level rises only after spending, so both cost lookups in this block price the
            // same level (old hitLvl + 1).
            playerDef.hitLvl++;
            PreferencesManager.SavePlayerDefinition();
            InfinarioController.Instance.ReportUpgrade("offense", playerDef.hitLvl);
        }

        // Restores the enabled state so the defense row isn't greyed out by the attack row's money
        // check.
        GUI.enabled = true;

        GUILayout.Space(30 * ratio);
        GUILayout.BeginHorizontal();
        // As with attack, the shown value includes boostDefense, but the price is based on
        // defenseLvl alone.
        GUILayout.Label(new GUIContent(" " + (playerDef.defenseLvl + playerDef.boostDefense), i_defense), Menu.Instance.frameStyle, GUILayout.Width(60 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.Space(10 * ratio);
        GUILayout.Label(Menu.Instance.Lang.GetString("endurance_msg"), Menu.Instance.emptyStyle, GUILayout.Width(190 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.EndHorizontal();

        GUILayout.Space(10 * ratio);

        if (!GLCostCalculator.haveEnoughMoney(GLCostCalculator.calculateSkillUpgradeCost(playerDef.defenseLvl + 1)))
        {
            GUI.enabled = false;
        }

        if (GUILayout.Button(new GUIContent(" " + GLCostCalculator.calculateSkillUpgradeCost(playerDef.defenseLvl + 1) + " - " + Menu.Instance.Lang.GetString("upgrade"), i_coins), GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
        {
            GLCostCalculator.spendMoney(GLCostCalculator.calculateSkillUpgradeCost(playerDef.defenseLvl + 1));
            playerDef.defenseLvl++;
            PreferencesManager.SavePlayerDefinition();
            InfinarioController.Instance.ReportUpgrade("defense", playerDef.defenseLvl);
        }

        GUI.enabled = true;
    }

    override protected void RightColumn()
    {
        GUILayout.Space(30 * ratio);
        GUILayout.BeginHorizontal();
        GUILayout.Label(new GUIContent(" " + (playerDef.specialLvl), i_special), Menu.Instance.frameStyle, GUILayout.Width(60 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.Space(10 * ratio);
        GUILayout.Label(Menu.Instance.Lang.GetString("special_msg"), Menu.Instance.emptyStyle, GUILayout.Width(200 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.EndHorizontal();

        GUILayout.Space(10 * ratio);

        if (!GLCostCalculator.haveEnoughMoney(GLCostCalculator.calculateSkillUpgradeCost(playerDef.specialLvl + 1)))
        {
            GUI.enabled = false;
        }

        // Special and kick stop at level 10. At the cap, an empty label of the same 57*ratio
        // height stands in for the button, so the rows below keep their position.
        if (playerDef.specialLvl < 10)
        {
            if (GUILayout.Button(new GUIContent(" " + GLCostCalculator.calculateSkillUpgradeCost(playerDef.specialLvl + 1) + " - " + Menu.Instance.Lang.GetString("upgrade"), i_coins), GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
            {
                GLCostCalculator.spendMoney(GLCostCalculator.calculateSkillUpgradeCost(playerDef.specialLvl + 1));
                playerDef.specialLvl++;
                PreferencesManager.SavePlayerDefinition();
                InfinarioController.Instance.ReportUpgrade("special", playerDef.specialLvl);
            }
        }
        else
        {
            GUILayout.Label(string.Empty, GUILayout.Height(57 * ratio));
        }

        GUI.enabled = true;

        GUILayout.Space(30 * ratio);
        GUILayout.BeginHorizontal();
        GUILayout.Label(new GUIContent(" " + (playerDef.kickLvl), i_kick), Menu.Instance.frameStyle, GUILayout.Width(60 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.Space(10 * ratio);
        GUILayout.Label(Menu.Instance.Lang.GetString("kick_msg"), Menu.Instance.emptyStyle, GUILayout.Width(190 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.EndHorizontal();

        GUILayout.Space(10 * ratio);

        if (!GLCostCalculator.haveEnoughMoney(GLCostCalculator.calculateSkillUpgradeCost(playerDef.kickLvl + 1)))
        {
            GUI.enabled = false;
        }

        if (playerDef.kickLvl < 10)
        {
            if (GUILayout.Button(new GUIContent(" " + GLCostCalculator.calculateSkillUpgradeCost(playerDef.kickLvl + 1) + " - " + Menu.Instance.Lang.GetString("upgrade"), i_coins), GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
            {
                GLCostCalculator.spendMoney(GLCostCalculator.calculateSkillUpgradeCost(playerDef.kickLvl + 1));
                playerDef.kickLvl++;
                PreferencesManager.SavePlayerDefinition();
                InfinarioController.Instance.ReportUpgrade("kick", playerDef.kickLvl);
            }
        }
        else
        {
            GUILayout.Label(string.Empty, GUILayout.Height(57 * ratio));
        }

        GUI.enabled = true;

        GUILayout.Space(10 * ratio);
    }

    override protected void ActionsArea()
    {
        if (GUILayout.Button(i_back, Menu.Instance.greyButtonStyle, GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio)))
        {
            // Moves the menu tutorial from stage 4 to 5 when the player leaves during that stage;
            // any other stage is left as it is.
            if (playerDef.menuTutorialStage == 4)
            {
                playerDef.menuTutorialStage = 5;
            }
            PreviousScreen();
        }
    }

    /// <summary>
    /// True when either the next attack upgrade or the next defense upgrade is unaffordable. Only
    /// the boost offer check uses it.
    /// </summary>
    private bool haveLittleMoney()
    {
        return !GLCostCalculator.haveEnoughMoney(GLCostCalculator.calculateSkillUpgradeCost(playerDef.hitLvl + 1)) || !GLCostCalculator.haveEnoughMoney(GLCostCalculator.calculateSkillUpgradeCost(playerDef.defenseLvl + 1));
    }
}
