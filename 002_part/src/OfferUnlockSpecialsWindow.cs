/*
 * Offers to unlock specials in exchange for watching a rewarded ad, with an icon, a localized
 * description, a watch button and a cancel button. Both buttons close the window and report the
 * offer outcome under the "unlock" tag, true when the player agrees to watch and false on cancel.
 */
using System.Text;

using UnityEngine;


public class OfferUnlockSpecialsWindow : BaseWindow
{
    private MultiplayerTournamentProgress progress;
    private MultiplayerTournamentProgress overalProgress;
    private FighterScreen screen;

    public OfferUnlockSpecialsWindow(Rect rect)
        :base(rect)
    {

    }

    public override void drawContent(int windowID)
    {
        caption = Menu.Instance.Lang.GetString("offer_specials");

        GUILayout.Space(40 * ratio);

        // The flexible spaces on either side of the 80-unit icon label center it in the row.
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label(new GUIContent(string.Empty, Images.Instance.i_special), iconStyle, GUILayout.Width(80 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.Space(0 * ratio);

        GUILayout.Label(Menu.Instance.Lang.GetString("offer_specials_desc"), labelStyle, GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio));

        GUILayout.Space(30 * ratio);

        if (GUILayout.Button(new GUIContent(" " + Menu.Instance.Lang.GetString("watch"), Images.Instance.i_movie_equipment), Menu.Instance.yellowButtonStyle, GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
        {
            this.Showing = false;

            // Unlike the reset offer, this ad request takes no arguments.
            AdsManagerFyber.Instance.ShowUnlockSpecials();

            InfinarioController.Instance.ReportOffer(context, "unlock", true);
        }

        GUILayout.Space(10 * ratio);

        if (GUILayout.Button(Menu.Instance.Lang.GetString("cancel"), GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
        {
            this.Showing = false;

            InfinarioController.Instance.ReportOffer(context, "unlock", false);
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
