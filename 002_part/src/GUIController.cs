using UnityEngine;

/// <summary>
/// The match's own controls and labels: the won, lost and waiting labels, the combo, the special
/// button on the side the settings name and the two kick buttons on the other side.
/// </summary>
public class GUIController : MonoBehaviour {

	private static GUIController instance;
	private bool wonLabel = false;
	private bool lostLabel = false;
	private bool waitingLabel = false;
	private int combo = 0;

	public static GUIController Instance {
		get { return instance; }
	}

	void Awake() {
		instance = this;
	}

	void OnGUI() {
		GameController controller = GameController.Instance;
		Lang lang = controller.Lang;
		float ratio = ScreenHelper.GetScreenRatio();
		Rect center = new Rect(Screen.width / 2 - 150 * ratio, Screen.height / 2 - 30 * ratio, 300 * ratio, 60 * ratio);

		if (wonLabel) {
			GUI.Label(center, lang.GetString("won"), Styles.Instance.emptyBigWhiteStyle);
		}
		if (lostLabel) {
			GUI.Label(center, lang.GetString("lost"), Styles.Instance.emptyBigWhiteStyle);
		}
		if (waitingLabel) {
			GUI.Label(center, lang.GetString("waiting"), Styles.Instance.emptyBigWhiteStyle);
		}
		// A combo shows from the second hit in a row, e.g. "x3".
		if (combo > 1) {
			GUI.Label(new Rect(Screen.width / 2 - 50 * ratio, 10 * ratio, 100 * ratio, 45 * ratio), "x" + combo, Styles.Instance.emptyBigWhiteStyle);
		}

		if (controller.State != GameController.GameState.PLAYING) {
			return;
		}
		// specialControlSide 0 puts the special button left and the kicks right; 1 the other way.
		Rect left = new Rect(10 * ratio, Screen.height - 67 * ratio, 260 * ratio, 57 * ratio);
		Rect right = new Rect(Screen.width - 270 * ratio, Screen.height - 67 * ratio, 260 * ratio, 57 * ratio);
		bool specialLeft = PreferencesManager.PlayerDefinition.specialControlSide == 0;
		if (!controller.SpecialsDisabled && controller.SpecialSkill != null) {
			GUI.enabled = controller.SpecialSkill.Enabled;
			if (GUI.Button(specialLeft ? left : right, lang.GetString(SpecialSkill.Names[controller.Player.SpecialSkillId]))) {
				controller.FireSpecialSkill();
			}
			GUI.enabled = true;
		}
		if (!controller.KicksDisabled) {
			GUILayout.BeginArea(specialLeft ? right : left);
			GUILayout.BeginHorizontal();
			GUI.enabled = controller.Player.isKickCharged();
			if (GUILayout.Button("<< " + lang.GetString("kick"), GUILayout.Width(125 * ratio), GUILayout.Height(57 * ratio))) {
				controller.MakeKickCounterClockwise(controller.Player);
			}
			GUILayout.Space(10 * ratio);
			if (GUILayout.Button(lang.GetString("kick") + " >>", GUILayout.Width(125 * ratio), GUILayout.Height(57 * ratio))) {
				controller.MakeKickClockwise(controller.Player);
			}
			GUI.enabled = true;
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
		}
	}

	public void ShowWonLabel() {
		wonLabel = true;
	}

	public void ShowLostLabel() {
		lostLabel = true;
	}

	public void ShowWaitingLabel() {
		waitingLabel = true;
	}

	public void HideWaitingLabel() {
		waitingLabel = false;
	}

	public void ShowCombo(int combo) {
		this.combo = combo;
	}
}
