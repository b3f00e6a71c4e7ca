/*
 * Shows a localized gameplay error during a multiplayer match. Its continue button hides the
 * window and then asks the controller given to the constructor to close the game.
 */
using UnityEngine;

public class GamePlayErrorWindow : BaseWindow{

	private GameControllerMultiplayer controller;
	
	public GamePlayErrorWindow(Rect rect, GameControllerMultiplayer controller)
		: base(rect)
	{
		// Kept only so the continue button can close the game; a null controller here would throw
		// when the button is clicked.
		this.controller = controller;
	
	}
	
	public override void drawContent(int windowID)
	{
		caption = Menu.Instance.Lang.GetString ("error");
		GUILayout.Space (20*ratio);
		GUILayout.Label (Menu.Instance.Lang.GetString ("error_msg"), labelStyle, GUILayout.Width (260*ratio), GUILayout.Height (124*ratio));
		GUILayout.Space (10*ratio);
		if (GUILayout.Button (Menu.Instance.Lang.GetString ("continue"), GUILayout.Width (260 * ratio), GUILayout.Height(57*ratio))) {
			Showing = false;
            controller.CloseGame();
		} 
	}
}
