using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows the game's ads. One instance is kept across scenes; a rewarded video watched to the end
/// adds cash, gold or energy.
/// </summary>
public class AdsManager : MonoBehaviour {

	private static AdsManager instance;

	public static AdsManager Instance {
		get {
			return instance;
		}
	}

	public string gameId;

	void Awake () {
		// The first instance is kept; copies loaded with later scenes remove themselves.
		if (instance != null && instance != this) {
			Destroy (this.gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (this.gameObject);
		Advertisement.Initialize (gameId, false);
		Advertisement.Banner.Show ("banner");
	}

	public void RewardCash () {
		ShowRewarded ("cash", 500);
	}

	public void RewardGold () {
		ShowRewarded ("gold", 10);
	}

	public void RewardEnergy () {
		ShowRewarded ("energy", 15);
	}

	/// <summary>
	/// The reward is added only when the video reports Finished; a skipped or failed video gives nothing.
	/// </summary>
	void ShowRewarded (string key, int amount) {
		if (Advertisement.IsReady ("rewardedVideo")) {
			ShowOptions options = new ShowOptions ();
			options.resultCallback = result => {
				if (result == ShowResult.Finished) {
					PlayerPrefs.SetInt (key, PlayerPrefs.GetInt (key) + amount);
				}
			};
			Advertisement.Show ("rewardedVideo", options);
		}
	}

	public void ShowInterstitial () {
		if (Advertisement.IsReady ("video")) {
			Advertisement.Show ("video");
		}
	}

	public void BackPressed_UNITY_HEYZAPP_APPLOVIN_ADMOB_STARTAPP () {
		ShowInterstitial ();
	}

	public void PAUSE_UNITY_HEYZAPP_APPLOVIN_ADMOB_STARTAPP () {
		ShowInterstitial ();
	}

	public void Fail_HEYZAPP_ADDMOB_Unity_APPLOVIN_STARTAPP () {
		ShowInterstitial ();
	}

	public void Complete_Unity_ADDMOB_APPLOVIN_STARTAPP () {
		ShowInterstitial ();
	}

	public void HideBanner () {
		Advertisement.Banner.Hide ();
	}
}
