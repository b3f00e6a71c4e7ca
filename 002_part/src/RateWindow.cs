/*
 * Asks the player to rate the app. The accept button reports acceptance and opens the app's store
 * page through Application.OpenURL. The decline button only reports the rejection. Both buttons
 * close the window.
 */
using System.Text;
using UnityEngine;

public class RateWindow : BaseWindow
{
    Texture2D goldIcon;

    public RateWindow(Rect rect)
        : base(rect)
    {

    }

    public override void drawContent(int windowID)
    {
        caption = Menu.Instance.Lang.GetString("rate");

        GUILayout.Space(20 * ratio);

        // The message gets 124 scaled units of height, more than twice the 57 used for each
        // button.
        GUILayout.Label(Menu.Instance.Lang.GetString("rate_msg"), labelStyle, GUILayout.Width(260 * ratio), GUILayout.Height(124 * ratio));

        GUILayout.Space(10 * ratio);
        if (GUILayout.Button(new GUIContent(Menu.Instance.Lang.GetString("sure")), GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
        {
            this.Showing = false;

            InfinarioController.Instance.ReportPopupRateAccept();

            Application.OpenURL("market://details?id=com.example.brawlerapp");
        }

        GUILayout.Space(10 * ratio);
        if (GUILayout.Button(Menu.Instance.Lang.GetString("no_thanks"), GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
        {
            this.Showing = false;

            InfinarioController.Instance.ReportPopupRateReject();
        }
    }
}
