using UnityEngine;

/// <summary>
/// A popup drawn with GUI.Window at a fixed rect. Subclasses draw their content in drawContent,
/// in window coordinates, and set caption there. Each window has its own label and icon styles, so
/// changing them in one window leaves the others alone.
/// </summary>
public abstract class BaseWindow {

	private static int windowCount = 0;
	private int windowId;
	private Rect rect;

	protected string caption = string.Empty;
	protected string context;
	protected float ratio = Screen.height/480f;
	protected GUIStyle labelStyle = new GUIStyle();
	protected GUIStyle iconStyle = new GUIStyle();

	public BaseWindow(Rect rect) {
		// As in MenuScreen, screens shorter than 480 pixels are not shrunk.
		if (Screen.height < 480) {
			ratio = 1;
		}
		this.rect = rect;
		windowId = windowCount++;
		labelStyle.wordWrap = true;
		labelStyle.alignment = TextAnchor.MiddleCenter;
		iconStyle.alignment = TextAnchor.MiddleCenter;
	}

	public bool Showing { get; set; }

	/// <summary>
	/// Where the window was opened from, e.g. "match5", for the reports it sends.
	/// </summary>
	public string Context {
		set { context = value; }
	}

	public void drawOnGUI() {
		GUI.Window(windowId, rect, drawContent, caption);
	}

	public virtual void drawContent(int windowID) {
	}

	/// <summary>
	/// A menu window's whole content: the caption and a message, both language keys, and OK.
	/// </summary>
	protected void DrawMessage(string captionKey, string messageKey) {
		caption = Menu.Instance.Lang.GetString (captionKey);
		GUILayout.Space (20*ratio);
		GUILayout.Label (Menu.Instance.Lang.GetString (messageKey), labelStyle, GUILayout.Width (260*ratio), GUILayout.Height (124*ratio));
		GUILayout.Space (10*ratio);
		OkButton ();
	}

	/// <summary>
	/// The OK button that closes the window.
	/// </summary>
	protected void OkButton() {
		if (GUILayout.Button ("OK", GUILayout.Width (260 * ratio), GUILayout.Height(57*ratio))) {
			Showing = false;
		}
	}

	/// <summary>
	/// Minutes and seconds, e.g. 75.4 seconds gives "1:15".
	/// </summary>
	protected string FormattedDuration(float seconds) {
		int total = Mathf.FloorToInt(seconds);
		return total / 60 + ":" + (total % 60).ToString("00");
	}
}
