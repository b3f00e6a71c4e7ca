/*
 * Shows a tutorial hint whose caption and text are fixed when the window is constructed; the
 * Continue button hides it.
 */
using UnityEngine;

public class MenuTutorialWindow : BaseWindow{
	
	private string description;
	
	public MenuTutorialWindow(Rect rect, string caption, string description)
		: base(rect)
	{
        // The caption is set once here rather than refreshed on every draw, so it does not follow
        // a later language change.
        this.caption = caption;
        this.description = description;

	}
	
	public override void drawContent(int windowID)
	{


        GUILayout.Space(20 * ratio);
        GUILayout.Label(description, labelStyle, GUILayout.Width(260 * ratio), GUILayout.Height(124 * ratio));
        GUILayout.Space(10 * ratio);
        

        if (GUILayout.Button(Menu.Instance.Lang.GetString("continue"), GUILayout.Width(260*ratio), GUILayout.Height(57*ratio)))
        {
            Showing = false;
        }
		
	}
}
