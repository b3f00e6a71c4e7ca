/*
 * Pause menu for single-player games, with strings taken from the controller's language. Continue
 * hides the window, sets the state back to PLAYING and restores Time.timeScale to 1. Abort
 * restores the time scale, hides the window and closes the game.
 */
using System.Text;
using UnityEngine;

public class SingleplayerPauseWindow : BaseWindow
{
    GameController controller;

    public SingleplayerPauseWindow(Rect rect,GameController controller)
        : base(rect)
    {
        this.controller = controller;
    }

    public override void drawContent(int windowID)
    {
        caption = controller.Lang.GetString("pause");

        GUILayout.Space(20 * ratio);

        GUILayout.Label(controller.Lang.GetString("pause_msg"), labelStyle, GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio));

        GUILayout.Space(20 * ratio);
        if (GUILayout.Button(controller.Lang.GetString("continue"), GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
        {
            this.Showing = false;

            controller.State = GameController.GameState.PLAYING;
            Time.timeScale = 1f;  
        }

        GUILayout.Space(10 * ratio);
        if (GUILayout.Button(controller.Lang.GetString("abort"), GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
        {
            // Time.timeScale is global, so it is set back to 1 before closing rather than left at
            // its current value.
            Time.timeScale = 1f;
            this.Showing = false;
            controller.CloseGame();
        }
    }
}
