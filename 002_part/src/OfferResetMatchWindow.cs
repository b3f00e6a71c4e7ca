/*
 * Offers to reset the match in exchange for watching a rewarded ad. The window shows an icon, a
 * localized description, a watch button and a cancel button. Callers pass the match and overall
 * tournament progress through SetProgress before showing it, and the watch choice forwards both
 * objects to the ad manager. Either button closes the window and reports the outcome under the
 * "reset" tag: true for accepted, false for declined.
 */
using System.Text;
using UnityEngine;

public class OfferResetMatchWindow : BaseWindow
{
    private MultiplayerTournamentProgress progress;
    private MultiplayerTournamentProgress overalProgress;
    private FighterScreen screen;

    public OfferResetMatchWindow(Rect rect)
        :base(rect)
    {

    }

    /// <summary>
    /// Unity calls this on every GUI event, so the caption is re-read from the current language
    /// each pass and clicks are handled in the pass where they occur.
    /// </summary>
    public override void drawContent(int windowID)
    {
        caption = Menu.Instance.Lang.GetString("reset_match_caption");

        GUILayout.Space(40 * ratio);

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label(new GUIContent(string.Empty, Images.Instance.i_looses_color), Styles.Instance.matchRedStyle, GUILayout.Width(80 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.Space(0 * ratio);

        GUILayout.Label(Menu.Instance.Lang.GetString("reset_match_desc"), labelStyle, GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio));

        GUILayout.Space(30 * ratio);

        if (GUILayout.Button(new GUIContent(" " + Menu.Instance.Lang.GetString("watch"), Images.Instance.i_movie_equipment), Menu.Instance.yellowButtonStyle, GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
        {
            this.Showing = false;

            // The window is hidden before the ad is requested, so it does not draw over the ad. If
            // SetProgress was never called, both arguments are null.
            AdsManagerFyber.Instance.ShowRewardedAdResetMatch(progress, overalProgress);

            InfinarioController.Instance.ReportOffer(context, "reset", true);
        }

        GUILayout.Space(10 * ratio);

        if (GUILayout.Button(Menu.Instance.Lang.GetString("cancel"), GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
        {
            this.Showing = false;

            InfinarioController.Instance.ReportOffer(context, "reset", false);
        }
    }

    public void SetFighterScreen(FighterScreen screen)
    {
        this.screen = screen;
    }

    public void SetProgress(MultiplayerTournamentProgress p, MultiplayerTournamentProgress op)
    {
        this.progress = p;
        this.overalProgress = op;
    }
}
