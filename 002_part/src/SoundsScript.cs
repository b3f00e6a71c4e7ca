using UnityEngine;

/// <summary>
/// The match's sound effects, on the "SoundsGameplay" object; the clips are set in the inspector.
/// Nothing plays while sound is off in the settings.
/// </summary>
public class SoundsScript : MonoBehaviour {

	public AudioClip wonSound;
	public AudioClip lostSound;
	public AudioClip kickSound;
	public AudioClip powerUpGreenSound;
	public AudioClip powerUpRedSound;
	public AudioClip electricitySound;
	public AudioClip boltSound;
	public AudioClip poisonSound;
	public AudioClip powerBallSound;

	private AudioSource audioSource;

	void Awake() {
		audioSource = gameObject.AddComponent<AudioSource>();
	}

	private void Play(AudioClip clip) {
		if (PreferencesManager.PlayerDefinition.sound) {
			audioSource.PlayOneShot(clip, 1f);
		}
	}

	public void PlayWonSound() {
		Play(wonSound);
	}

	public void PlayLostSound() {
		Play(lostSound);
	}

	public void PlayKickSound() {
		Play(kickSound);
	}

	public void PlayPowerUpGreenSound() {
		Play(powerUpGreenSound);
	}

	public void PlayPowerUpRedSound() {
		Play(powerUpRedSound);
	}

	public void PlayElectricitySound() {
		Play(electricitySound);
	}

	public void PlayBoltSound() {
		Play(boltSound);
	}

	public void PlayPoisonSound() {
		Play(poisonSound);
	}

	public void PlayPowerBallSound() {
		Play(powerBallSound);
	}
}
