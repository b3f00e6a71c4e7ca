using System;
using FyberPlugin;
using UnityEngine;

/// <summary>
/// Shows the ads, on the FyberAds object that lasts for the whole session. A rewarded video gives
/// its reward only when watched to the end; the reward is saved at once.
/// </summary>
public class AdsManagerFyber : MonoBehaviour {

	/// <summary>
	/// The offer this device would make after a match; the offer server has the last word.
	/// </summary>
	public enum OFFER_TYPE {
		INTERSTITIAL,
		BOOST_SKILLS,
		RESET_MATCH
	}

	// A boost lasts for this many tournament matches.
	private const int BOOST_MATCHES = 3;

	private static AdsManagerFyber instance = null;
	public static AdsManagerFyber Instance {get{return instance;}}

	void Awake() {
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void HideBanner() {
		Fyber.HideBanner();
	}

	public void PreloadAds() {
		Fyber.Preload();
	}

	public void PreloadRewarded() {
		Fyber.Preload();
	}

	public bool IsReadyRewarded() {
		return Fyber.RewardedReady;
	}

	public OFFER_TYPE GetOfferTypeWonTournament(bool training) {
		return training ? OFFER_TYPE.INTERSTITIAL : OFFER_TYPE.BOOST_SKILLS;
	}

	public OFFER_TYPE GetOfferTypeLostTournament(bool training) {
		return training ? OFFER_TYPE.INTERSTITIAL : OFFER_TYPE.RESET_MATCH;
	}

	/// <summary>
	/// Each interstitial shown counts one more in adsCounter.
	/// </summary>
	public void ShowInstertitialAd(int reason) {
		if (Fyber.InterstitialReady) {
			Fyber.ShowInterstitial();
			PreferencesManager.PlayerDefinition.adsCounter++;
			PreferencesManager.SavePlayerDefinition();
		}
	}

	public void ShowRewardedAdBoostSkills() {
		ShowRewarded(() => {
			PreferencesManager.PlayerDefinition.boostAttack = 2;
			PreferencesManager.PlayerDefinition.boostDefense = 2;
			PreferencesManager.PlayerDefinition.boostRemaining = BOOST_MATCHES;
		});
	}

	public void ShowRewardedAdEquipment(GLEquipment equipment, EquipmentsScreen screen) {
		ShowRewarded(() => {
			PlayerDefinition playerDef = PreferencesManager.PlayerDefinition;
			Array.Resize(ref playerDef.equimentsIds, playerDef.equimentsIds.Length + 1);
			playerDef.equimentsIds[playerDef.equimentsIds.Length - 1] = equipment.id;
			if (screen != null) {
				screen.Refresh();
			}
		});
	}

	public void ShowRewardedAdRecovery(FighterScreen screen) {
		ShowRewarded(() => {
			PreferencesManager.PlayerDefinition.health = 100;
			if (screen != null) {
				screen.Refresh();
			}
		});
	}

	public void ShowRewardedAdResetMatch(MultiplayerTournamentProgress progress, MultiplayerTournamentProgress overallProgress) {
		ShowRewarded(() => {
			PreferencesManager.ResetLastMatch(progress);
			PreferencesManager.ResetLastMatch(overallProgress);
		});
	}

	public void ShowUnlockSpecials() {
		ShowRewarded(() => {
			PreferencesManager.PlayerDefinition.specialsEnabled = true;
		});
	}

	private void ShowRewarded(Action reward) {
		InfinarioController.Instance.ReportRewardVideoClicked();
		Fyber.ShowRewarded((bool finished) => {
			if (finished) {
				reward();
				PreferencesManager.SavePlayerDefinition();
				InfinarioController.Instance.ReportRewardVideoCompleted();
			}
		});
	}
}
