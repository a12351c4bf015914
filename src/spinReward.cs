/*
 * Keeps one persistent instance that seeds default energy, gold and cash in PlayerPrefs. Each
 * frame it counts down a reward timer and, while energy is below 9, adds one energy every 120
 * seconds. Both timers are saved as whole seconds so they carry across restarts.
 */
using UnityEngine;

public class spinReward : MonoBehaviour {

	private static spinReward instance;

	public static spinReward Instance{
		get {
			return instance;
		}
	}
	private void Awake(){
		if (!PlayerPrefs.HasKey ("energy")) {
			PlayerPrefs.SetInt ("energy", 15);
		}
		if (!PlayerPrefs.HasKey ("gold")) {
			PlayerPrefs.SetInt ("gold", 10);
		}
		if (!PlayerPrefs.HasKey ("cash")) {
			PlayerPrefs.SetInt ("cash", 500);
		}
		// These static timers load before the duplicate check, so a duplicate copy still resets
		// them to the saved whole-second values.
		energyTime = PlayerPrefs.GetInt ("energyTimer", 0);
		RewardTime = PlayerPrefs.GetInt("reward", 0);

		if (instance != null && instance != this) {
			Destroy (this.gameObject);
			return;
		} else {
			instance = this;
		}
		DontDestroyOnLoad (this.gameObject);
	}
	public static float RewardTime = 0;
	public static float energyTime;
	public static bool isEnergyTime;

	void Start () {
		print (RewardTime);
	}
	
	// Update is called once per frame
	void Update () {
		
		if (RewardTime > 0) {
			RewardTime -= Time.deltaTime;
			PlayerPrefs.SetInt ("reward", (int)RewardTime);
		} 
		if (PlayerPrefs.GetInt ("energy") < 9) {
			isEnergyTime = true;

		} else {
			isEnergyTime = false;
		}
		if (isEnergyTime) {
			if (energyTime > 0) {
				energyTime -= Time.deltaTime;
				PlayerPrefs.SetInt ("energyTimer", (int)energyTime);
			} else {
				// A saved timer of 0 grants one energy on the first frame where energy is below 9.
				PlayerPrefs.SetInt ("energy", PlayerPrefs.GetInt("energy") + 1);
				energyTime = 120;
				PlayerPrefs.SetInt ("energyTimer", (int)energyTime);
			}
		}
	}
}
