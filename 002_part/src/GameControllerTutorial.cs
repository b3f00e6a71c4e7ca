/// <summary>
/// Controller of a tutorial level: once every target has been hit, the next tutorial stage is saved
/// and the menu opens.
/// </summary>
public class GameControllerTutorial : GameController {

	public int targets = 3;
	private int targetsHit = 0;

	public void TargetMovementHit() {
		targetsHit++;
		if (targetsHit < targets) {
			return;
		}
		PreferencesManager.PlayerDefinition.tutorialStage++;
		PreferencesManager.SavePlayerDefinition();
		ScreenManager.LoadLevel("Menu");
	}
}
