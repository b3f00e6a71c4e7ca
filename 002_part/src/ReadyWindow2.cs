/*
 * Pre-match screen that shows the player and the opponent side by side, each with name, level,
 * wins, losses and four stat levels, above one ready button. Unlike ReadyWindow, it uses fixed
 * unscaled coordinates and has no countdown or multiplayer branch. The match starts only when the
 * button is pressed, which calls controller.Ready and hides the window.
 */
using System.Text;
using UnityEngine;

public class ReadyWindow2 : BaseWindow
{    
    private GLPlayer player;
    private GLPlayer opponent;
    GameController controller;

    /// <summary>
    /// The player, opponent and controller are all dereferenced on every draw, so none may be null.
    /// </summary>
    public ReadyWindow2(Rect rect, GLPlayer player, GLPlayer opponent, GameController controller)
        : base(rect)
    {
        this.player = player;
        this.opponent = opponent;
        this.controller = controller;
    }

    public override void drawContent(int windowID)
    {
        caption = Menu.Instance.Lang.GetString("ready_msg");

      
        // Left column for the player: a 260-wide area at x 0 and y 77, in raw units that ignore
        // ratio.
        GUILayout.BeginArea(new Rect(0, 77 , 260 , 412 ));
        GUILayout.Label(player.Name, labelStyle, GUILayout.Width(260), GUILayout.Height(57 ));
        GUILayout.Space(10 );
        GUILayout.BeginHorizontal();
        // Each label pairs a number with an icon held by the controller. The leading space
        // separates the icon from the text.
        GUILayout.Label(new GUIContent(" " + player.Level, controller.i_level), GameController.Instance.frameLabelStyle, GUILayout.Width(100 ), GUILayout.Height(57 ));
        GUILayout.Space(10 );
        GUILayout.Label(new GUIContent(" " + player.Wons, controller.i_wins), GameController.Instance.frameLabelStyle, GUILayout.Width(70 ), GUILayout.Height(57 ));
        GUILayout.Space(10 );
        GUILayout.Label(new GUIContent(" " + player.Looses, controller.i_looses), GameController.Instance.frameLabelStyle, GUILayout.Width(70 ), GUILayout.Height(57 ));
        GUILayout.EndHorizontal();
        GUILayout.Space(10 );

        GUILayout.BeginHorizontal();
        // Numbers become label text by concatenation with an empty string. HitLvl is shown with
        // the attack icon and SpeedLvl with the kick icon.
        GUILayout.Label(new GUIContent("" + player.HitLvl, controller.i_attack), GameController.Instance.frameLabelStyle, GUILayout.Width(57 ), GUILayout.Height(57 ));
        GUILayout.Space(10);
        GUILayout.Label(new GUIContent("" + player.DefenseLvl, controller.i_defense), GameController.Instance.frameLabelStyle, GUILayout.Width(57 ), GUILayout.Height(57 ));
        GUILayout.Space(10);
        GUILayout.Label(new GUIContent("" + player.SpecialLvl, controller.i_special), GameController.Instance.frameLabelStyle, GUILayout.Width(57 ), GUILayout.Height(57 ));
        GUILayout.Space(10);
        GUILayout.Label(new GUIContent("" + player.SpeedLvl, controller.i_kick), GameController.Instance.frameLabelStyle, GUILayout.Width(57 ), GUILayout.Height(57 ));
        GUILayout.EndHorizontal();
        GUILayout.EndArea();


        // Right column for the opponent starts at x 270, leaving a 10-unit gap after the 260-wide
        // player column.
        GUILayout.BeginArea(new Rect(270 , 77 , 260 , 412 ));
        GUILayout.Label(opponent.Name, labelStyle, GUILayout.Width(260), GUILayout.Height(57 ));
        GUILayout.BeginHorizontal();
        GUILayout.Label(new GUIContent(" " + opponent.Level, controller.i_level), GameController.Instance.frameLabelStyle, GUILayout.Width(100 ), GUILayout.Height(57 ));
        GUILayout.Space(10 );
        GUILayout.Label(new GUIContent(" " + opponent.Wons, controller.i_wins), GameController.Instance.frameLabelStyle, GUILayout.Width(70 ), GUILayout.Height(57 ));
        GUILayout.Space(10 );
        GUILayout.Label(new GUIContent(" " + opponent.Looses, controller.i_looses), GameController.Instance.frameLabelStyle, GUILayout.Width(70 ), GUILayout.Height(57 ));
        GUILayout.EndHorizontal();
        GUILayout.Space(10 );
        GUILayout.BeginHorizontal();
        GUILayout.Label(new GUIContent("" + opponent.HitLvl, controller.i_attack), GameController.Instance.frameLabelStyle, GUILayout.Width(57 ), GUILayout.Height(57 ));
        GUILayout.Space(10);
        GUILayout.Label(new GUIContent("" + opponent.DefenseLvl, controller.i_defense), GameController.Instance.frameLabelStyle, GUILayout.Width(57 ), GUILayout.Height(57 ));
        GUILayout.Space(10);
        GUILayout.Label(new GUIContent("" + opponent.SpecialLvl, controller.i_special), GameController.Instance.frameLabelStyle, GUILayout.Width(57 ), GUILayout.Height(57 ));
        GUILayout.Space(10);
        GUILayout.Label(new GUIContent("" + opponent.SpeedLvl, controller.i_kick), GameController.Instance.frameLabelStyle, GUILayout.Width(57 ), GUILayout.Height(57 ));
        GUILayout.EndHorizontal();
        GUILayout.EndArea();


        // y 278 is 10 units below the player column's last row (77 + 57 + 10 + 57 + 10 + 57 =
        // 268). The area spans x 145 to 405, across both columns.
        GUILayout.BeginArea(new Rect(145 , 278 , 260 , 57));
        if (GUILayout.Button(Menu.Instance.Lang.GetString("ready"), GUILayout.Width(260 ), GUILayout.Height(57 )))
        {
            controller.Ready();
            this.Showing = false;
        }

        GUILayout.EndArea();
    }
}
