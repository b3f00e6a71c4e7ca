/*
 * Offers to restore the player's health to 100 for 2 gold. With enough gold, the gold button
 * deducts the cost, sets health, saves and reports the recovery, and the window stays open.
 * Without enough gold, the gold button is drawn disabled next to a cart button that closes the
 * window and opens the coin shop. Cancel only closes the window.
 */
using System.Text;
using UnityEngine;

public class RecoveryWindow : BaseWindow
{
    private FighterScreen screen;

    public RecoveryWindow(Rect rect)
        : base(rect)
    {

    }

    public override void drawContent(int windowID)
    {
        caption = Menu.Instance.Lang.GetString("recover_now_caption");

        GUILayout.Space(40 * ratio);
        
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label(new GUIContent(" 100%", Images.Instance.i_health), Menu.Instance.frameWhiteStyle, GUILayout.Width(80 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.Space(20 * ratio);

        if (GLCostCalculator.haveEnoughGold(2))
        {
            if (GUILayout.Button(new GUIContent(" " + 2, Images.Instance.i_gold), GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
            {
                // Gold and health are changed together and then written in a single save.
                PreferencesManager.PlayerDefinition.gold -= 2;
                PreferencesManager.PlayerDefinition.health = 100;
                PreferencesManager.SavePlayerDefinition();

                InfinarioController.Instance.ReportRecover();
            }
        }
        else
        {
            GUILayout.BeginHorizontal();
            // GUI.enabled is global GUI state. It must be turned back on right after this button,
            // or the cart and cancel buttons would also be drawn disabled.
            GUI.enabled = false;
            if (GUILayout.Button(new GUIContent(" " + 2, Images.Instance.i_gold), GUILayout.Width(190 * ratio), GUILayout.Height(57 * ratio)))
            {
            }
            GUI.enabled = true;
            GUILayout.Space(10 * ratio);
            if (GUILayout.Button(Images.Instance.i_cart, GUILayout.Width(60 * ratio), GUILayout.Height(57 * ratio)))
            {
                this.Showing = false;
                // Uses the screen set by SetFighterScreen, so that method must be called before
                // this button is pressed.
                screen.NextScreen(new CoinsScreen(), screen);
            }
            GUILayout.EndHorizontal();
        }

        GUILayout.Space(10 * ratio);
        if (GUILayout.Button(Menu.Instance.Lang.GetString("cancel"), GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
        {
            this.Showing = false;
        }
        
    }

    public void SetFighterScreen(FighterScreen screen)
    {
        this.screen = screen;
    }
}
