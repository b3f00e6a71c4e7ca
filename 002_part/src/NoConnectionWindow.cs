/*
 * Tells the player in localized text that there is no network connection. The OK button, whose
 * label is not localized, only hides the window.
 */
using UnityEngine;

public class NoConnectionWindow : BaseWindow{


    
	public NoConnectionWindow(Rect rect)
		: base(rect)
	{
	
	}
	
	public override void drawContent(int windowID)
	{
		caption = Menu.Instance.Lang.GetString ("no_connection");
		GUILayout.Space (20*ratio);
		GUILayout.Label (Menu.Instance.Lang.GetString ("no_connection_msg"), labelStyle, GUILayout.Width (260*ratio), GUILayout.Height (124*ratio));
		GUILayout.Space (10*ratio);
		if (GUILayout.Button ("OK", GUILayout.Width (260 * ratio), GUILayout.Height(57*ratio))) {
			Showing = false;
		} 
	}
}
