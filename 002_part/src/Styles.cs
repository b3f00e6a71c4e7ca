using UnityEngine;

/// <summary>
/// The named styles set in the inspector, for the menu and the match scenes alike.
/// </summary>
public class Styles : MonoBehaviour {

	private static Styles instance = null;
	public static Styles Instance {get{return instance;}}

	public GUIStyle thumbnailLabelStyle;
	public GUIStyle emptyWhiteStyle;
	public GUIStyle emptyBigStyle;
	public GUIStyle emptyBigWhiteStyle;
	public GUIStyle frameBigStyle;
	public GUIStyle matchBlackStyle;
	public GUIStyle matchGreenStyle;
	public GUIStyle matchRedStyle;
	public GUIStyle progressBorderStyle;
	public GUIStyle progressFillStyle;
	public GUIStyle powerUpStyle;

	void Awake() {
		instance = this;
	}
}
