/*
 * Offers a rewarded video to restore the player's health, showing the current saved health
 * percentage and a localized description. SetFighterScreen supplies the screen that is passed to
 * the ads manager when the player chooses to watch. Both buttons hide the window and report the
 * choice under "recovery".
 */
using UnityEngine;

public class OfferRecoveryWindow : BaseWindow{
    
    private FighterScreen screen;
    
    public OfferRecoveryWindow(Rect rect)
        : base(rect)
	{ }

	public override void drawContent(int windowID)
	{
        caption = Menu.Instance.Lang.GetString("recover_now_caption");
        GUILayout.Space(40 * ratio);
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        // Health is read from saved player data on every draw and shown with a percent sign; for
        // example, 35 is shown as " 35%".
        GUILayout.Label(new GUIContent(" " + PreferencesManager.PlayerDefinition.health + "%", Images.Instance.i_health), Menu.Instance.frameWhiteStyle, GUILayout.Width(80 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.Space(0 * ratio);
        // Every "??" in the localized text is replaced with 100; for example, "recover to ??%"
        // would become "recover to 100%".
        GUILayout.Label(Menu.Instance.Lang.GetString("recover_now_desc").Replace("??", "100"), labelStyle, GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.Space(20 * ratio);
        if (GUILayout.Button(new GUIContent(" " + Menu.Instance.Lang.GetString("watch"), Images.Instance.i_movie_equipment), Menu.Instance.yellowButtonStyle, GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
        {
            Showing = false;
            AdsManagerFyber.Instance.ShowRewardedAdRecovery(screen);
            InfinarioController.Instance.ReportOffer(context, "recovery", true);
        }
        GUILayout.Space(10 * ratio);
        if (GUILayout.Button(Menu.Instance.Lang.GetString("cancel"), GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
        {
            Showing = false;
            InfinarioController.Instance.ReportOffer(context, "recovery", false);
        }
    }

    /// <summary>
    /// Needs to be called before the watch button is used, otherwise a null screen is passed to
    /// ShowRewardedAdRecovery.
    /// </summary>
    public void SetFighterScreen(FighterScreen screen)
    {
        this.screen = screen;
    }

}
