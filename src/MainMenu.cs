/*
 * Main menu that restores the sound setting, shows saved cash, gold and energy, and labels the
 * saved rifle and sniper choices. Every frame it refreshes the energy text and wait panel. Buttons
 * routes UI events by name to scene loads, quitting, the quit panel, a store link and the sound
 * toggle. The other public methods open or close purchase panels, buy energy with gold, or hand
 * reward requests to AdsManager. Values live in PlayerPrefs, and the static isSound is read later
 * by the gameplay scene.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Advertisements;

public class MainMenu : MonoBehaviour {


    public GameObject QuitPanel;
    public Image[] weaponsButtons;
    public Text[] weaponsText;

    public Sprite[] riflesImages;
    public Sprite[] snipersImages;

    public Text cashText;
    public Text goldText;
    public Text energyText;

    public string RateUsUrl;

    public GameObject lotteryNotification;
    public GameObject cashInappPanel;
    public GameObject goldInappPanel;
    public GameObject energyInappPanel;
    public GameObject energyWaitPanel;

    /// <summary>
    /// Static so GamePlayScript.OnEnable can read it after the scene changes.
    /// </summary>
    public static bool isSound;

    public Sprite[] soundImages;
    public Button soundButton;

    void Start () {

        // SOUND 0, which is also what an unsaved key reads as, means sound on, so a first run
        // starts unmuted; any other value means off.
        if (PlayerPrefs.GetInt("SOUND") == 0) {
            isSound = true;
            soundButton.image.sprite = soundImages[0];
            AudioListener.pause = false;
        }

        else {
            isSound = false;
            AudioListener.pause = true;
            soundButton.image.sprite = soundImages[1];
        }

        // A "reward" value of 0 or less, including an unsaved key, shows the lottery notification.
        if (PlayerPrefs.GetInt("reward") <= 0) {
            lotteryNotification.SetActive(true);
        }

        cashText.text = PlayerPrefs.GetInt("cash").ToString();
        goldText.text = PlayerPrefs.GetInt("gold").ToString();
        energyText.text = PlayerPrefs.GetInt("energy", 15).ToString();


        int rifleNum = PlayerPrefs.GetInt("rifle");
        int sniNum = PlayerPrefs.GetInt("sniper");
        // Saved indices pick the sprites directly and default to 0, so they must fall within both
        // arrays.
        weaponsButtons[0].sprite = riflesImages[rifleNum];
        weaponsButtons[1].sprite = snipersImages[sniNum];

        // Indices 0 to 4 read "weapon 1" to "weapon 5"; any other index reads "weapon 6".
        weaponsText[0].text = rifleNum == 0 ? "weapon 1" : rifleNum == 1 ? "weapon 2" : rifleNum == 2 ? "weapon 3" : rifleNum == 3 ? "weapon 4" : rifleNum == 4 ? "weapon 5" : "weapon 6";
        weaponsText[1].text = sniNum == 0 ? "weapon 1" : sniNum == 1 ? "weapon 2" : sniNum == 2 ? "weapon 3" : sniNum == 3 ? "weapon 4" : sniNum == 4 ? "weapon 5" : "weapon 6";

    }

    void Update () {
        CheckEnergy();
    }

    public void CheckEnergy () {

        energyText.text = PlayerPrefs.GetInt("energy", 15).ToString();

        // Below 9 energy the wait panel shows "energyTimer" as a countdown. The fill is 1 minus
        // timer/120: 45 gives 0.625 and 15 gives 0.875. A timer of 90 reads 01:30.
        if (PlayerPrefs.GetInt("energy", 15) < 9) {

            energyWaitPanel.SetActive(true);
            energyWaitPanel.transform.GetChild(0).GetComponent<Image>().fillAmount = 1 - (float) PlayerPrefs.GetInt("energyTimer")/120;

            int minutes = Mathf.FloorToInt(PlayerPrefs.GetInt("energyTimer") / 60f);
            int seconds = Mathf.FloorToInt(PlayerPrefs.GetInt("energyTimer") - minutes * 60);
            energyWaitPanel.transform.GetChild(1).GetComponent<Text>().text = string.Format("{00:00}:{01:00}", minutes, seconds);
        }
        else {
            energyWaitPanel.SetActive(false);
        }
    }


    /// <summary>
    /// "play" loads the next build index, while "store" and lottery() load scenes by name.
    /// </summary>
    public void Buttons (string btnName) {

        if (btnName == "play") {
            Application.LoadLevel(Application.loadedLevel + 1);
        }

        else if (btnName == "quitYes") {
            Application.Quit();
        }

        else if (btnName == "back") {
            // "back" opens or closes the quit panel; "quitYes" closes the app.
            if (QuitPanel.activeSelf) {
                QuitPanel.SetActive(false);
            }
            else {
                QuitPanel.SetActive(true);
            }
        }



        else if (btnName == "store") {
            Application.LoadLevel("Shop");
        }

            else if (btnName == "rateUs") {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.shootergame");

            }


            else if (btnName == "sound") {

                // The flag flips and is saved the other way round: 0 for on, 1 for off.
                isSound = !isSound;

                if (isSound) {

                    PlayerPrefs.SetInt("SOUND", 0);

                    soundButton.image.sprite = soundImages[0];

                    AudioListener.pause = false;

                    print (PlayerPrefs.GetInt ("SOUND"));


                }
                else {
                    PlayerPrefs.SetInt("SOUND", 1);
                    soundButton.image.sprite = soundImages[1];
                    AudioListener.pause = true;
                }

                }
            }

    public void lottery () {
        Application.LoadLevel("Lottery");
    }

    public void cashInapp () {
        cashInappPanel.SetActive(true);
    }

    public void GoldInapp () {
        goldInappPanel.SetActive(true);
    }

    public void EnergyInapp () {
        energyInappPanel.SetActive(true);
    }

    /// <summary>
    /// Closes all three purchase panels at once, whichever is open.
    /// </summary>
    public void BackInapp () {
        goldInappPanel.SetActive(false);
        cashInappPanel.SetActive(false);
        energyInappPanel.SetActive(false);
    }
    
    /// <summary>
    /// Spends gold for 15 energy. Energy is read with the 15 default, so an unsaved key becomes
    /// 15 + 15 = 30. When gold is short, the gold purchase panel replaces the energy panel.
    /// </summary>
    public void energyThroughGold(int gold) {

        // Exactly the given price is taken: with 20 gold and a price of 10, 10 remain; with 8 gold
        // nothing is spent.
        if (PlayerPrefs.GetInt("gold") >= gold) {
            PlayerPrefs.SetInt("gold", PlayerPrefs.GetInt("gold") - gold);
            PlayerPrefs.SetInt("energy", PlayerPrefs.GetInt("energy", 15) + 15);

            goldText.text = PlayerPrefs.GetInt("gold").ToString();
            energyText.text = PlayerPrefs.GetInt("energy").ToString();

            BackInapp();
        }
        else {
            energyInappPanel.SetActive(false);
            goldInappPanel.SetActive(true);
        }

    }


    /// <summary>
    /// These three only pass the request on; what is granted is decided in AdsManager.
    /// </summary>
    public void cashReward () {
        AdsManager.Instance.RewardCash();
    }

    public void goldReward () {
        AdsManager.Instance.RewardGold();
    }

    public void energyReward () {
        AdsManager.Instance.RewardEnergy();
    }

    public void ad1 (string url) {
        // Opens whatever address the UI event passes in.
        Application.OpenURL(url);
    }
}
