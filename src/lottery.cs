/*
 * Drives a prize wheel whose cash, gold, energy and spin counts live in PlayerPrefs. Lottery
 * starts a spin and schedules stop after a random 3 to 7 seconds. Update eases the wheel's first
 * child toward the target speed each frame. Once stop has zeroed that target and the speed falls
 * to 0.05 or less, check maps the final z angle to one of eight sectors and GiveReward credits it.
 * Update also redraws the "reward" and energy countdowns every frame from stored seconds, while
 * the remaining public methods open or close purchase panels and trade gold for energy or spins.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class lottery : MonoBehaviour
{

    /// <summary>
    /// Target rotation speed that Currentspeed eases toward; Lottery sets it to 5 and stop sets it
    /// to 0.
    /// </summary>
    public float speed;
    /// <summary>
    /// Degrees the wheel turns around z on each frame.
    /// </summary>
    public float Currentspeed;
    /// <summary>
    /// True while a spin is running; it blocks new spins and gold-for-energy trades.
    /// </summary>
    [SerializeField] bool isLottery;
    public Text GoldText;
    public Text CashText;
    public Text EnergyText;
    public Button SpinButton;
    public Button BuySpinButton;
    /// <summary>
    /// Set by stop, so the finish test in Update runs only once the slow-down has begun, not while
    /// the wheel is still speeding up from rest.
    /// </summary>
    bool isCheck;
    public Image rewardSlider;
    public Text rewardTimeText;
    public GameObject rewardGameObject;
    public GameObject rewardPanel;
    public Image GiveRewardImage;
    public Text GiveRewardText;
    public GameObject cashInappPanel;
    public GameObject goldInappPanel;
    public GameObject energyInappPanel;
    public GameObject energyWaitPanel;
    // Use this for initialization
    void Start()
    {
        isCheck = false;
        CashText.text = PlayerPrefs.GetInt("cash").ToString();
        GoldText.text = PlayerPrefs.GetInt("gold").ToString();
        EnergyText.text = PlayerPrefs.GetInt("energy", 15).ToString();
        // A missing "spin" key counts as one spin, so a new player can spin once.
        if (PlayerPrefs.GetInt("spin", 1) > 0)
        {
            SpinButton.interactable = true;
        }
        else
        {
            SpinButton.interactable = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayerPrefs.GetInt("reward") <= 0)
        {
            SpinButton.interactable = true;
            rewardGameObject.SetActive(false);
        }
        else
        {
            rewardGameObject.SetActive(true);
            // For example, 300 seconds left gives a fill of 0.5, and 600 or more gives 0.
            rewardSlider.fillAmount = 1 - (PlayerPrefs.GetInt("reward") / 600f);
            print(PlayerPrefs.GetInt("reward"));

            // For example, 125 seconds gives minutes 2 and seconds 5, shown as "02:05".
            int minutes = Mathf.FloorToInt(PlayerPrefs.GetInt("reward") / 60f);
            int seconds = Mathf.FloorToInt(PlayerPrefs.GetInt("reward") - minutes * 60);
            rewardTimeText.text = string.Format("{00:00}:{01:00}", minutes, seconds);
        }

        if (isLottery)
        {
            // Each frame closes the fraction deltaTime of the gap. At 50 fps, going from 0 toward
            // 5, the first step gives 0.1. After stop the speed decays toward 0 without reaching
            // it, hence the 0.05 threshold below.
            Currentspeed = Mathf.Lerp(Currentspeed, speed, Time.deltaTime);
            transform.GetChild(0).Rotate(new Vector3(0, 0, Currentspeed));

            if (Currentspeed <= 0.05f && isCheck)
            {
                rewardPanel.SetActive(true);
                check();
                print(Currentspeed + "ok");
                isLottery = false;
            }
        }

        CheckEnergy();
    }

    public void CheckEnergy()
    {
        EnergyText.text = PlayerPrefs.GetInt("energy", 15).ToString();
        // The wait panel shows only below 9 energy; its child 0 must hold an Image and its child 1
        // a Text.
        if (PlayerPrefs.GetInt("energy", 15) < 9)
        {

            energyWaitPanel.SetActive(true);
            // For example, an energyTimer of 30 gives 1 - 30/120 = 0.75.
            energyWaitPanel.transform.GetChild(0).GetComponent<Image>().fillAmount = 1 - (PlayerPrefs.GetInt("energyTimer") / 120f);

            int minutes = Mathf.FloorToInt(PlayerPrefs.GetInt("energyTimer") / 60f);
            int seconds = Mathf.FloorToInt(PlayerPrefs.GetInt("energyTimer") - minutes * 60);
            energyWaitPanel.transform.GetChild(1).GetComponent<Text>().text = string.Format("{00:00}:{01:00}", minutes, seconds);

        }
       else
        {
            energyWaitPanel.SetActive(false);
        }
    }

    public void Lottery()
    {

        if (!isLottery)
        {
            // Players with levels 5 or more get 900, others 600.
            if (PlayerPrefs.GetInt("levels") >= 5)
            {
                spinReward.RewardTime = 900;

            }
            else
            {
                spinReward.RewardTime = 600;

            }
            SpinButton.interactable = true;
            isLottery = true;
            speed = 5;
            // Invokes stop by name after a random 3 to 7 seconds, so both the spin length and the
            // landing angle vary.
            Invoke("stop", Random.Range(3f, 7f));

            // The spin count defaults to 1 before the decrement. If spins remain, Spin stays
            // enabled; otherwise only buying is offered.
            PlayerPrefs.SetInt("spin", PlayerPrefs.GetInt("spin", 1) - 1);
            if (PlayerPrefs.GetInt("spin") > 0)
            {
                SpinButton.interactable = true;
                BuySpinButton.interactable = false;
            }
            else
            {
                SpinButton.interactable = false;
                BuySpinButton.interactable = true;
            }
        }
    }

    public void stop()
    {
        speed = 0;
        isCheck = true;
    }

    public void show()
    {
        // Clears the spin flag without going through stop or check, so no reward is given.
        isLottery = false;
    }

    public void check()
    {
        print(transform.GetChild(0).transform.eulerAngles);
        // Unity reports eulerAngles.z in the range 0 to 360, split here into eight 45-degree
        // sectors. For example, z 100 falls in the third, giving 5 energy with index 3.
        if (transform.GetChild(0).eulerAngles.z >= 0 && transform.GetChild(0).eulerAngles.z < 45)
        {
            GiveReward("cash", 1500, 1);
        }
        else if (transform.GetChild(0).eulerAngles.z >= 45 && transform.GetChild(0).eulerAngles.z < 90)
        {
            GiveReward("gold", 15, 2);
        }
        else if (transform.GetChild(0).eulerAngles.z >= 90 && transform.GetChild(0).eulerAngles.z < 135)
        {
            GiveReward("energy", 5, 3);
        }
        else if (transform.GetChild(0).eulerAngles.z >= 135 && transform.GetChild(0).eulerAngles.z < 180)
        {
            GiveReward("cash", 1000, 4);
        }
        else if (transform.GetChild(0).eulerAngles.z >= 180 && transform.GetChild(0).eulerAngles.z < 225)
        {
            GiveReward("gold", 25, 5);
        }
        else if (transform.GetChild(0).eulerAngles.z >= 225 && transform.GetChild(0).eulerAngles.z < 270)
        {
            GiveReward("cash", 2000, 6);
        }
        else if (transform.GetChild(0).eulerAngles.z >= 270 && transform.GetChild(0).eulerAngles.z < 315)
        {
            GiveReward("energy", 10, 7);
        }
        else if (transform.GetChild(0).eulerAngles.z >= 315 && transform.GetChild(0).eulerAngles.z < 360)
        {
            GiveReward("gold", 50, 8);
        }
    }

    /// <summary>
    /// preferences is the PlayerPrefs key to increase ("cash", "gold" or "energy"; energy counts
    /// as 15 while unsaved, as everywhere). index is the 1-based sector number.
    /// </summary>
    void GiveReward(string preferences, int reward, int index)
    {
        print("yes");
        // A missing energy key counts as 15 before the reward is added, matching Start and
        // CheckEnergy.
        PlayerPrefs.SetInt(preferences, PlayerPrefs.GetInt(preferences, preferences == "energy" ? 15 : 0) + reward);
        // Index 3 addresses the wheel's child 2. Each sector child needs an Animator with a
        // "prize" trigger and a first child with an Image.
        transform.GetChild(0).GetChild(index - 1).GetComponent<Animator>().SetTrigger("prize");
        CashText.text = PlayerPrefs.GetInt("cash").ToString();
        GoldText.text = PlayerPrefs.GetInt("gold").ToString();
        if (PlayerPrefs.GetInt("spin") > 0)
        {
            SpinButton.interactable = true;
        }

        if (preferences == "cash")
        {
            GiveRewardText.text = reward + " $";
            GiveRewardImage.sprite = transform.GetChild(0).GetChild(index - 1).GetChild(0).GetComponent<Image>().sprite;
        }
        else if (preferences == "gold")
        {
            GiveRewardText.text = reward.ToString();
            GiveRewardImage.sprite = transform.GetChild(0).GetChild(index - 1).GetChild(0).GetComponent<Image>().sprite;
        }
        else
        {
            GiveRewardText.text = reward.ToString();
            GiveRewardImage.sprite = transform.GetChild(0).GetChild(index - 1).GetChild(0).GetComponent<Image>().sprite;
            // Only energy prizes keep the sprite's aspect ratio.
            GiveRewardImage.preserveAspect = true;
        }


    }

    public void close()
    {
        rewardPanel.SetActive(false);
    }

    public void cashInapp()
    {
        cashInappPanel.SetActive(true);
    }
    public void GoldInapp()
    {
        goldInappPanel.SetActive(true);
    }

    public void back()
    {
        // Loads the scene with build index 1.
        Application.LoadLevel(1);
    }

    public void EnergyInapp()
    {
        energyInappPanel.SetActive(true);
    }

    public void BackInapp()
    {
        goldInappPanel.SetActive(false);
        cashInappPanel.SetActive(false);
        energyInappPanel.SetActive(false);
    }

    public void energyThroughGold(int gold)
    {
        // Does nothing during a spin. With enough gold it deducts the price, adds 15 energy and
        // closes all panels; otherwise it swaps the energy panel for the gold one.
        if (!isLottery)
        {
            if (PlayerPrefs.GetInt("gold") >= gold)
            {
                PlayerPrefs.SetInt("gold", PlayerPrefs.GetInt("gold") - gold);
                PlayerPrefs.SetInt("energy", PlayerPrefs.GetInt("energy", 15) + 15);
                GoldText.text = PlayerPrefs.GetInt("gold").ToString();
                EnergyText.text = PlayerPrefs.GetInt("energy").ToString();
                BackInapp();
            }
            else
            {
                energyInappPanel.SetActive(false);
                goldInappPanel.SetActive(true);
            }
        }
    }

    public void BuySpin(int gold)
    {
        // Deducts the price, then runs Lottery, which starts the spin and decrements the spin
        // count.
        if (PlayerPrefs.GetInt("gold") >= gold)
        {
            PlayerPrefs.SetInt("gold", PlayerPrefs.GetInt("gold") - gold);
            GoldText.text = PlayerPrefs.GetInt("gold").ToString();
            Lottery();
        }
        else
        {
            goldInappPanel.SetActive(true);
        }
    }

    public void cashReward()
    {
        // Forwards to the AdsManager singleton, which handles the ad and its reward.
        AdsManager.Instance.RewardCash();
    }

    public void goldReward()
    {
        AdsManager.Instance.RewardGold();
    }

    public void energyReward()
    {
        AdsManager.Instance.RewardEnergy();
    }
}
