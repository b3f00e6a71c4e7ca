/*
 * Shows a localized disconnection notice with one continue button that hides the window; the
 * caption is looked up again on every draw, so a language change appears on the next frame.
 */
using UnityEngine;

public class DisconnectedWindow : BaseWindow{

	public DisconnectedWindow(Rect rect)
		: base(rect)
	{
	
	}

	public override void drawContent(int windowID)
	{
		caption = Menu.Instance.Lang.GetString ("disconnected");
		GUILayout.Space (20*ratio);
		GUILayout.Label (Menu.Instance.Lang.GetString ("disconnected_msg"), labelStyle, GUILayout.Width (260*ratio), GUILayout.Height (124*ratio));
		GUILayout.Space (10*ratio);
		if (GUILayout.Button (Menu.Instance.Lang.GetString ("continue"), GUILayout.Width (260 * ratio), GUILayout.Height(57*ratio))) {
            Showing = false;
		} 
	}
}
