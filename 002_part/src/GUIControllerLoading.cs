using UnityEngine;

/// <summary>
/// The loading overlay of the friend loading scenes: shows the text the loading screen gives it.
/// </summary>
public class GUIControllerLoading : MonoBehaviour {

	private static GUIControllerLoading instance;
	private string loadingText = string.Empty;

	public static GUIControllerLoading Instance {
		get { return instance; }
	}

	void Awake() {
		instance = this;
	}

	void OnGUI() {
		float ratio = ScreenHelper.GetScreenRatio();
		GUI.Label(new Rect(Screen.width / 2 - 150 * ratio, Screen.height - 67 * ratio, 300 * ratio, 57 * ratio), loadingText);
	}

	public void ShowLoadingText(string text) {
		loadingText = text;
	}

	public void HideLoadingText() {
		loadingText = string.Empty;
	}
}
