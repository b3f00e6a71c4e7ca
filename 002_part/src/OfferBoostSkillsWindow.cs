/*
 * Offers a rewarded video in exchange for a skill boost, shown as +2 attack and +2 defense badges.
 * Either button increments and saves the player's boostOfferedCounter and reports the choice
 * through ReportOffer with the inherited context. Watch also hides the window and asks the ads
 * manager to play the boost-skills ad.
 */
using UnityEngine;

public class OfferBoostSkillsWindow : BaseWindow{

    public OfferBoostSkillsWindow(Rect rect)
        : base(rect)
    { }

    public override void drawContent(int windowID)
    {
        caption = Menu.Instance.Lang.GetString("boost_skills");
        GUILayout.Space(20 * ratio);
        GUILayout.Label(Menu.Instance.Lang.GetString("boost_skills_desc"), labelStyle, GUILayout.Width(260 * ratio), GUILayout.Height(84 * ratio));
        GUILayout.Space(20 * ratio);
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        // The +2 values are literal text drawn in this window, not read from any setting.
        GUILayout.Label(new GUIContent(" +2", Images.Instance.i_attack), Menu.Instance.frameWhiteStyle, GUILayout.Width(80 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.Space(10 * ratio);
        GUILayout.Label(new GUIContent(" +2", Images.Instance.i_defense), Menu.Instance.frameWhiteStyle, GUILayout.Width(80 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.Space(20 * ratio);
        if (GUILayout.Button(new GUIContent(" " + Menu.Instance.Lang.GetString("watch"), Images.Instance.i_movie_equipment), Menu.Instance.yellowButtonStyle, GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
        {
            Showing = false;
            // The counter rises on both buttons, so it counts how often the offer was answered,
            // not how often it was accepted.
            PreferencesManager.PlayerDefinition.boostOfferedCounter++;
            PreferencesManager.SavePlayerDefinition();
            AdsManagerFyber.Instance.ShowRewardedAdBoostSkills();
            // ReportOffer gets true here and false from Cancel, both under the same "boost_skills"
            // label.
            InfinarioController.Instance.ReportOffer(context, "boost_skills", true);
        }
        GUILayout.Space(10 * ratio);
        if (GUILayout.Button(Menu.Instance.Lang.GetString("cancel"), GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
        {
            PreferencesManager.PlayerDefinition.boostOfferedCounter++;
            PreferencesManager.SavePlayerDefinition();
            Showing = false;
            InfinarioController.Instance.ReportOffer(context, "boost_skills", false);
        }
    }
}
