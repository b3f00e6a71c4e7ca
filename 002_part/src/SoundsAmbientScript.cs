using UnityEngine;

public class SoundsAmbientScript : MonoBehaviour {

	public AudioSource audioSource;
	public AudioClip[] ambientSounds;

	private float cityPlayTime = 0;
	private float cityNextPlayTime = 10;

	public float intensity = 1;


	// Use this for initialization
	void Start () {

		// SET INTENSITY FOR OPTIONS (SOUND)
		if (!PreferencesManager.PlayerDefinition.sound) {
			intensity = 0;
		} else {
			intensity = 1;
		}
		
	}
	
	// Update is called once per frame
	void Update () {

		cityPlayTime += Time.deltaTime;
		
		if (cityPlayTime > cityNextPlayTime ) {
			
			// The next clip is scheduled 3 to 10 seconds after this one; the first only after 10
			// seconds of play.
			cityNextPlayTime = cityPlayTime + Random.Range(3f, 10f);

			// The float Range with an int cast gives 0 to Length-1 here; an empty array would make
			// the index invalid.
			int intAmbSound = (int) Random.Range(0, ambientSounds.Length);
			
			// Scales to 70%; with sound off intensity is 0, so clips still play silently.
			audioSource.PlayOneShot(ambientSounds[intAmbSound], intensity * 0.7f);
		}

		// SET INTENSITY FOR OPTIONS (SOUND)
		if (!PreferencesManager.PlayerDefinition.sound) {
			// Rechecked every frame so an options change takes effect without a restart.
			intensity = 0;
		} else {
			intensity = 1;
		}

	}
}
