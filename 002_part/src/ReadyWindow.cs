/*
 * Shows the opponent's name, level, wins, losses and four stat levels before a match, then waits
 * for the player to confirm. In multiplayer, a 15-second countdown measured from the controller's
 * StartTime runs the window. The ready button appears once ten or fewer seconds remain, and the
 * match starts without a click when time runs out. Outside multiplayer the button appears at once
 * with no limit. Every path calls controller.Ready and then hides the window.
 */
using System.Text;
using UnityEngine;

public class ReadyWindow : BaseWindow
{    
    private GLPlayer player;
    private GLPlayer opponent;
    GameController controller;

    public ReadyWindow(Rect rect, GLPlayer player, GLPlayer opponent, GameController controller)
        : base(rect)
    {
        this.player = player;
        this.opponent = opponent;
        this.controller = controller;
    }

    public override void drawContent(int windowID)
    {
        caption = Menu.Instance.Lang.GetString("ready_msg");

      
        // Content sits in a fixed area 77 scaled units down, below the caption. It is scaled by
        // ratio like the rest of the window.
        GUILayout.BeginArea(new Rect((10 * ratio), (77 * ratio), 260 * ratio, 412 * ratio));
        GUILayout.Label(opponent.Name, labelStyle, GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.BeginHorizontal();
        GUILayout.Label(new GUIContent(" " + opponent.Level, controller.i_level), GameController.Instance.frameLabelStyle, GUILayout.Width(100 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.Space(10 * ratio);
        GUILayout.Label(new GUIContent(" " + opponent.Wons, controller.i_wins), GameController.Instance.frameLabelStyle, GUILayout.Width(70 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.Space(10 * ratio);
        GUILayout.Label(new GUIContent(" " + opponent.Looses, controller.i_looses), GameController.Instance.frameLabelStyle, GUILayout.Width(70 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.EndHorizontal();
        GUILayout.Space(10 * ratio);
        GUILayout.BeginHorizontal();
        GUILayout.Label(new GUIContent("" + opponent.HitLvl, controller.i_attack), GameController.Instance.frameLabelStyle, GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.Space(10);
        GUILayout.Label(new GUIContent("" + opponent.DefenseLvl, controller.i_defense), GameController.Instance.frameLabelStyle, GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.Space(10);
        GUILayout.Label(new GUIContent("" + opponent.SpecialLvl, controller.i_special), GameController.Instance.frameLabelStyle, GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.Space(10);
        GUILayout.Label(new GUIContent("" + opponent.SpeedLvl, controller.i_kick), GameController.Instance.frameLabelStyle, GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.EndHorizontal();
        GUILayout.Space(10 * ratio);

        // Seconds left of the 15-second wait, rounded to whole seconds. For example, 4.7 s after
        // StartTime gives 10.3, which rounds to 10, so the button shows; 14.6 s gives 0.
        int countdown = Mathf.RoundToInt(15 - (Time.time - controller.StartTime));

        if (controller.Multiplayer)
        {
            // The countdown is recomputed every GUI pass, so reaching zero readies the player
            // without input.
            if (countdown <= 0)
            {
                controller.Ready();
                this.Showing = false;
            }

            if (countdown <= 10 && GUILayout.Button(Menu.Instance.Lang.GetString("ready") + " (" + countdown + ")", GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
            {
                controller.Ready();
                this.Showing = false;
            }
        }
        else
        {
            if (GUILayout.Button(Menu.Instance.Lang.GetString("ready"), GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
            {
                controller.Ready();
                this.Showing = false;
            }
        }

       

        GUILayout.EndArea();
    }
}
