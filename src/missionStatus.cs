/*
 * Drives a mission start screen: it shows cash, gold and the time limit taken from
 * Level_Selection.currentTime, and spends or buys energy kept in PlayerPrefs. Energy reads as 15
 * when unset. Starting costs 3 and buying with gold adds 15. Each frame CheckEnergy2 refreshes the
 * energy text and the wait panel. Ads and rewards go through AdsManager.Instance.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class missionStatus : MonoBehaviour
{
	public GameObject cashInappPanel, goldInappPanel, energyInappPanel;
	private int currentEnergy;
	public Text cashText, goldText, energyText, crntTime;

	public GameObject LoadingPanel,energyWaitPanel,keepGoingPanel;
	void Start ()
	{
		print(Level_Selection.currentTime);
		cashText.text = PlayerPrefs.GetInt ("cash").ToString ();
		goldText.text = PlayerPrefs.GetInt ("gold").ToString();

		// 125 seconds gives 2 minutes and 5 seconds, shown as "02:05".
		int minutes = Mathf.FloorToInt (Level_Selection.currentTime / 60f);
		int seconds = Mathf.FloorToInt (Level_Selection.currentTime - minutes * 60);
		crntTime.text = "Complete in less then: " + string.Format ("{00:00}:{01:00}", minutes, seconds) + " sec";

	}

	void Update(){
		CheckEnergy2();
	}

	public void Play ()
	{
		AdsManager.Instance.ShowInterstitial ();
		LoadingPanel.SetActive (true);
		// Loads the next scene in build order after showing the loading panel.
		Application.LoadLevelAsync(Application.loadedLevel + 1);
	}

	public void CheckEnergy(){
		// With 2 energy the purchase panel opens; with 3 the mission starts and leaves 0.
		if (PlayerPrefs.GetInt ("energy", 15) < 3) {
			EnergyInapp ();
		} else {
			GetComponent<Animator> ().SetTrigger ("start");
			PlayerPrefs.SetInt ("energy", PlayerPrefs.GetInt ("energy", 15) - 3);
			energyText.text = PlayerPrefs.GetInt ("energy", 15).ToString ();
			// The button is taken from the EventSystem's current selection, so this must be called
			// from a UI Button click.
			EventSystem.current.currentSelectedGameObject.GetComponent<Button> ().interactable = false;
		}
	}

	public void cashInapp (){
		cashInappPanel.SetActive (true);
	}
	public void GoldInapp (){
		goldInappPanel.SetActive (true);
	}
	public void EnergyInapp (){
		energyInappPanel.SetActive (true);
	}
	public void BackInapp(){
		goldInappPanel.SetActive (false);
		cashInappPanel.SetActive (false);
		energyInappPanel.SetActive (false);
		keepGoingPanel.SetActive(false);
	}

	public void energyThroughGold(int gold){
		// With gold 50 and a cost of 20, gold becomes 30 and energy rises by 15. With too little
		// gold, the energy panel is swapped for the gold panel.
		if (PlayerPrefs.GetInt("gold")>= gold) {
			PlayerPrefs.SetInt("gold", (PlayerPrefs.GetInt("gold")-gold));
			PlayerPrefs.SetInt ("energy",PlayerPrefs.GetInt ("energy", 15)+15);
			goldText.text = PlayerPrefs.GetInt("gold").ToString();
			energyText.text = PlayerPrefs.GetInt ("energy").ToString();
			BackInapp ();
		} else {
			energyInappPanel.SetActive (false);
			goldInappPanel.SetActive (true);
		}
	}
	public void CheckEnergy2(){
		energyText.text = PlayerPrefs.GetInt ("energy", 15).ToString ();
		// Below 9 energy the wait panel shows energyTimer, the seconds left of the 120-second wait:
		// 45 gives fill 0.625 and "00:45".
		if (PlayerPrefs.GetInt ("energy", 15) < 9) {
			energyWaitPanel.SetActive (true);
			energyWaitPanel.transform.GetChild (0).GetComponent<Image> ().fillAmount = 1 - ((float)PlayerPrefs.GetInt ("energyTimer") / 120);
			int minutes = Mathf.FloorToInt ((float)PlayerPrefs.GetInt ("energyTimer")/60);
			int seconds = Mathf.FloorToInt (PlayerPrefs.GetInt ("energyTimer") - minutes * 60);
			energyWaitPanel.transform.GetChild (1).GetComponent<Text> ().text = string.Format ("{00:00}:{01:00}", minutes, seconds);
		} else {
			energyWaitPanel.SetActive (false);
		}
	}
	public void GotoStore(){
		Application.LoadLevel("Shop");
	}

	public void back(){
		AdsManager.Instance.HideBanner ();
		// Returns to the previous scene in build order.
		Application.LoadLevel(Application.loadedLevel-1);
	}

	public void cashReward(){
		AdsManager.Instance.RewardCash ();
	}

	public void goldReward(){
		AdsManager.Instance.RewardGold ();
	}
	public void energyReward(){
		AdsManager.Instance.RewardEnergy ();
	}
}
