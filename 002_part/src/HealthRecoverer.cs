/*
 * Regenerates player health by one point per elapsed minute, up to 100, and saves the shared
 * player definition whenever health changes.
 */
using UnityEngine;

public class HealthRecoverer : MonoBehaviour
{
	private PlayerDefinition playerDef;
	// Use this for initialization
	void Start ()
	{
		playerDef = PreferencesManager.PlayerDefinition;
	}
    void Update() 
	{
		// Seconds past a fixed epoch, matching the scale of lastHealthRecovered.
		long currentTimeUTC = (long)(System.DateTime.UtcNow - new System.DateTime(2016,1,1)).TotalSeconds;
		if (playerDef.health < 100)
		{
			if ((currentTimeUTC - playerDef.lastHealthRecovered) > 60L)  // each minute
			{
				float secondsSinceLastRecovery = (currentTimeUTC - playerDef.lastHealthRecovered)*1.0f;
				float addHealth = secondsSinceLastRecovery/60f;
				addHealth = Mathf.Max(0,addHealth);
				addHealth = Mathf.Min(100,addHealth);
				// Example: 130 seconds at 50 health adds 2.17, rounding to 52; resetting the
				// timestamp drops the leftover seconds.
				playerDef.health = Mathf.RoundToInt(playerDef.health + addHealth);
				playerDef.health = Mathf.Min(playerDef.health,100);
				playerDef.lastHealthRecovered = currentTimeUTC; 
				PreferencesManager.SavePlayerDefinition();
			}
		}
		if (playerDef.health>100)
		{
			playerDef.health = 100;
			PreferencesManager.SavePlayerDefinition();	
		}
		
		
	}
}
