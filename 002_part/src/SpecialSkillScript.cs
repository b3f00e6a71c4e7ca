using UnityEngine;

/// <summary>
/// Fires its fighter's special skill on the FireSpecialSkill message and recharges it on Recharge.
/// </summary>
public class SpecialSkillScript : MonoBehaviour {

	private SpecialSkill specialSkill = new SpecialSkill();

	public SpecialSkill SpecialSkillActivator {
		get { return specialSkill; }
	}

	// Every device disables the special; only the game server runs it. A second fire while
	// disabled does nothing.
	void FireSpecialSkill() {
		if (!specialSkill.Enabled) {
			return;
		}
		specialSkill.Enabled = false;
		if (GameController.Instance.IsGameServer()) {
			specialSkill.Fire(GetComponent<RagdollScript>().Player);
		}
	}

	void Recharge() {
		specialSkill.Enabled = true;
	}
}
