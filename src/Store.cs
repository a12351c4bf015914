/*
 * Runs a weapon shop screen whose whole state lives in PlayerPrefs: cash, gold and energy
 * balances, ownership flags under keys "s_N" and "r_N", the equipped index under "sniper" and
 * "rifle", and the elite package flags. Start copies these into the labels and sets each buy or
 * equip button from the stored flags. Update then re-reads the stat bars and energy every frame,
 * so values written elsewhere show up without a refresh call. Button handlers buy one weapon
 * (check the balance, set the flag, deduct the price, swap the buttons, equip it), equip a weapon,
 * switch tabs, or open and close the purchase panels. The all-weapons packages write their flags
 * and reload the scene, so Start rebuilds the view from the stored values.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class Store : MonoBehaviour
{
    /// <summary>
    /// Shop switches these three so that after a matching tab name exactly one of them is active.
    /// </summary>
    public GameObject SniperPanel;
    public GameObject RiflesPanel;
    public GameObject OtherPanel;
    /// <summary>
    /// Shop shows and hides this panel's child 1, and its Animator gets the "notEnough" trigger
    /// whenever a single purchase or package lacks funds.
    /// </summary>
    public GameObject NotEnoughCoinsPanel;
       
    /// <summary>
    /// In each entry, child 0 is shown while the weapon is not owned and child 1 once it is owned.
    /// The Text on child 0 of child 1 holds the equip label. Snipers use indexes 0 to 5 and rifles
    /// 0 to 6, matching the numbers in the "s_N" and "r_N" keys.
    /// </summary>
    public GameObject[] SnipersObjs;
    public GameObject[] RiflesObjs;
    public GameObject[] OthersObjs;

    /// <summary>
    /// ChangePanel turns these on for the rifles tab and off for the snipers tab, and handles the
    /// sniper list the other way round.
    /// </summary>
    public GameObject[] rifleElementsToEnable;
    public GameObject[] SniperElementsToEnable;

    /// <summary>
    /// Holds the tab button that was clicked last. It is kept non-interactable so the active tab
    /// cannot be clicked again, and it is re-enabled when another tab is chosen.
    /// </summary>
    GameObject SelectedButton;
 
    /// <summary>
    /// Holds the last tab name passed to ChangePanel, except "elitePackage", which leaves it
    /// unchanged.
    /// </summary>
    string CurrentPanelname;
    /// <summary>
    /// GunPowerValues writes four stat values here, so both arrays need at least four entries. The
    /// text reads "n/10" and the matching image fill is n/10.
    /// </summary>
    public Text[] PowerText;
    public Image[] PowerImage;

    /// <summary>
    /// These labels show the balances. Each one is rewritten from PlayerPrefs after a change, so
    /// the class keeps no copy of its own.
    /// </summary>
    public Text cashText,GoldText,energyText;
    /// <summary>
    /// CheckEnergy expects energyWaitPanel's child 0 to carry an Image used as a fill ring and its
    /// child 1 a Text for the countdown.
    /// </summary>
    public GameObject cashInappPanel,goldInappPanel,energyInappPanel,energyWaitPanel;

    /// <summary>
    /// GunPowerValues shows this when the weapon at SliderMenu.currentweapon is owned in the
    /// current category.
    /// </summary>
    public Image OwnedImage;
    /// <summary>
    /// Chooses which key prefix GunPowerValues checks for ownership: "r_" when true and "s_" when
    /// false. Start sets it to true and ChangePanel changes it per tab.
    /// </summary>
    bool isRifle;
    public GameObject elitePackagePanel;
    /// <summary>
    /// Index 0 belongs to the all-rifles package and index 1 to the all-snipers package. Start
    /// swaps the gold button for its owned counterpart when the matching flag is 1.
    /// </summary>
    public GameObject[] goldButtonForEllitePackage;
    public GameObject[] OwnedgoldButtonForEllitePackage;

    // Start is called before the first frame update
    void Start()
    {
        // The package flags are read without a default, so a missing key reads 0 and the gold
        // buttons stay as laid out in the scene.
        if (PlayerPrefs.GetInt("allSnipers") == 1)
        {
            goldButtonForEllitePackage[1].SetActive(false);
            OwnedgoldButtonForEllitePackage[1].SetActive(true);
        }
        if (PlayerPrefs.GetInt("allRifles") == 1)
        {
            goldButtonForEllitePackage[0].SetActive(false);
            OwnedgoldButtonForEllitePackage[0].SetActive(true);
        }

        // Rifles are the starting category, so the owned badge follows the "r_" keys until the
        // snipers tab is chosen.
        isRifle = true;
        cashText.text = PlayerPrefs.GetInt("cash").ToString();
        GoldText.text = PlayerPrefs.GetInt("gold").ToString();
        // Energy defaults to 15 when the key has never been written. Every energy read in this
        // class uses the same default, so a new save shows a consistent value.
        energyText.text = PlayerPrefs.GetInt("energy",15).ToString();
        // This runs after the balance labels are set. It lays out the buy and equip buttons from
        // the stored ownership flags and labels the equipped weapons.
        gunsInitialization();
    }

    // Update is called once per frame
    void Update()
    {
        // Both are polled every frame, so the stat bars follow SliderMenu.currentweapon and the
        // energy display picks up values written by other code.
        GunPowerValues();
        CheckEnergy();
    }

    /// <summary>
    /// Copies the stored energy into the label and shows the wait panel only while energy is below
    /// 9. It only reads "energyTimer"; nothing here counts the timer down or refills energy.
    /// </summary>
    public void CheckEnergy()
    {
        energyText.text = PlayerPrefs.GetInt("energy",15).ToString();
        // With the default of 15, a save with no stored energy never shows the wait panel, while
        // energy of 8 or less does.
        if (PlayerPrefs.GetInt("energy",15) < 9)
        {
            energyWaitPanel.SetActive(true);
            // The timer is read as seconds of the 120-second wait, so the ring fills as it counts
            // down. For example, 45 gives a fill of 1 - 45/120 = 0.625.
            energyWaitPanel.transform.GetChild(0).GetComponent<Image>().fillAmount = (1 - ((float)PlayerPrefs.GetInt("energyTimer")/120));
            // Splits the stored seconds into whole minutes and the remainder. For example, 125
            // gives minutes = 2 and seconds = 125 - 120 = 5.
            int minutes = Mathf.FloorToInt((float)PlayerPrefs.GetInt("energyTimer")/60);
            int seconds = Mathf.FloorToInt(PlayerPrefs.GetInt("energyTimer")-minutes*60);
            // The format pads both values to two digits, so 125 seconds shows as 02:05 and 45
            // seconds as 00:45.
            energyWaitPanel.transform.GetChild(1).GetComponent<Text>().text = string.Format("{00:00}:{01:00}", minutes, seconds);
        }
        else
        {
            energyWaitPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Dispatches on button name strings, and a name that matches no branch changes nothing. Names
    /// must be passed exactly as written, including "siperPanel" for the sniper tab. The branches
    /// are separate ifs, but the names are distinct, so at most one runs.
    /// </summary>
    public void Shop(string BtnName)
    {
        if (BtnName == "siperPanel")
        {
            SniperPanel.SetActive(true);
            RiflesPanel.SetActive(false);
            OtherPanel.SetActive(false);
        }
        if (BtnName == "riflePanel")
        {
            SniperPanel.SetActive(false);
            RiflesPanel.SetActive(true);
            OtherPanel.SetActive(false);
        }
        if (BtnName == "otherPanel")
        {
            SniperPanel.SetActive(false);
            RiflesPanel.SetActive(false);
            OtherPanel.SetActive(true);
        }
        // Child 1 is hidden before the panel itself, so the next time the panel opens that child
        // stays hidden until "notEnoughCoins" is sent.
        if (BtnName == "close")
        {
            NotEnoughCoinsPanel.transform.GetChild(1).gameObject.SetActive(false);
            NotEnoughCoinsPanel.SetActive(false);
        }
        // Only child 1 is turned on here. The panel itself is expected to be visible already, for
        // example after the "notEnough" animation.
        if (BtnName == "notEnoughCoins")
        {
            NotEnoughCoinsPanel.transform.GetChild(1).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Each index has a fixed price and currency: _1 costs 7500 cash, _2 15500 cash, _3 450 gold,
    /// _4 30000 cash and _5 1500 gold. On success it sets the ownership flag, swaps the buy button
    /// for the equip button, deducts the price and equips the weapon at once. On failure it opens
    /// the matching top-up panel and plays the not-enough animation. Names outside _1 to _5,
    /// including _0, do nothing.
    /// </summary>
    public void SniperBuy(string name)
    {
        if (name == "_1")
        {
            // The check uses greater-or-equal, so a balance of exactly 7500 succeeds and leaves 0.
            if (PlayerPrefs.GetInt("cash") >= 7500)
            {
                PlayerPrefs.SetInt("s_1" , 1);
                SnipersObjs[1].transform.GetChild(0).gameObject.SetActive(false);
                SnipersObjs[1].transform.GetChild(1).gameObject.SetActive(true);
                // The subtraction re-reads the balance from PlayerPrefs, and the label is then
                // refreshed from the stored result rather than from a local value.
                PlayerPrefs.SetInt("cash", PlayerPrefs.GetInt("cash") - 7500);
                cashText.text = PlayerPrefs.GetInt("cash").ToString();
                // Equipping reuses the same name, so the "sniper" key becomes the purchased index
                // and that entry's label reads Equiped.
                SniperEquip(name);
            }
            else
            {
                cashInappPanel.SetActive(true);
                // The cash top-up panel opens and the shared not-enough animation plays in the
                // same step, so both appear together.
                NotEnoughCoinsPanel.GetComponent<Animator>().SetTrigger("notEnough");
            }
        }
        else if(name == "_2")
        {
            if (PlayerPrefs.GetInt("cash") >= 15500)
            {
                PlayerPrefs.SetInt("s_2", 1);
                SnipersObjs[2].transform.GetChild(0).gameObject.SetActive(false);
                SnipersObjs[2].transform.GetChild(1).gameObject.SetActive(true);
                PlayerPrefs.SetInt("cash", PlayerPrefs.GetInt("cash") - 15500);
                cashText.text = PlayerPrefs.GetInt("cash").ToString();
                SniperEquip(name);
            }
            else
            {
                cashInappPanel.SetActive(true);
                NotEnoughCoinsPanel.GetComponent<Animator>().SetTrigger("notEnough");
            }
        }
        else if (name == "_3")
        {
            // This index is priced in gold, so a shortfall opens the gold top-up panel instead of
            // the cash one.
            if (PlayerPrefs.GetInt("gold") >= 450)
            {
                PlayerPrefs.SetInt("s_3", 1);
                SnipersObjs[3].transform.GetChild(0).gameObject.SetActive(false);
                SnipersObjs[3].transform.GetChild(1).gameObject.SetActive(true);
                PlayerPrefs.SetInt("gold", PlayerPrefs.GetInt("gold") - 450);
                GoldText.text = PlayerPrefs.GetInt("gold").ToString();
                SniperEquip(name);
            }
            else
            {
                goldInappPanel.SetActive(true);
                NotEnoughCoinsPanel.GetComponent<Animator>().SetTrigger("notEnough");
            }
        }
        else if (name == "_4")
        {
            if (PlayerPrefs.GetInt("cash") >= 30000)
            {
                PlayerPrefs.SetInt("s_4", 1);
                SnipersObjs[4].transform.GetChild(0).gameObject.SetActive(false);
                SnipersObjs[4].transform.GetChild(1).gameObject.SetActive(true);
                PlayerPrefs.SetInt("cash", PlayerPrefs.GetInt("cash") - 30000);
                cashText.text = PlayerPrefs.GetInt("cash").ToString();
                SniperEquip(name);
            }
            else
            {
                cashInappPanel.SetActive(true);
                NotEnoughCoinsPanel.GetComponent<Animator>().SetTrigger("notEnough");    
            }
        }
        else if (name == "_5")
        {
            // The most expensive gold sniper. It follows the same order as the cash branches, with
            // the gold label refreshed instead of the cash label.
            if (PlayerPrefs.GetInt("gold") >= 1500)
            {
                PlayerPrefs.SetInt("s_5", 1);
                SnipersObjs[5].transform.GetChild(0).gameObject.SetActive(false);
                SnipersObjs[5].transform.GetChild(1).gameObject.SetActive(true);
                PlayerPrefs.SetInt("gold", PlayerPrefs.GetInt("gold") - 1500);
                GoldText.text = PlayerPrefs.GetInt("gold").ToString();
                SniperEquip(name);
            }
            else
            {
                goldInappPanel.SetActive(true);
                NotEnoughCoinsPanel.GetComponent<Animator>().SetTrigger("notEnough");
            }
        }
    }
    /// <summary>
    /// Follows the same steps as SniperBuy for rifle indexes _1 to _6, using the "r_N" keys and
    /// these prices: _1 costs 4500 cash, _2 380 gold, _3 10500 cash, _4 18000 cash, _5 25000 cash
    /// and _6 750 gold. A successful purchase ends with RiflesEquip on the same name.
    /// </summary>
    public void RifleBuy(string name)
    {
        if (name == "_1")
        {
            if (PlayerPrefs.GetInt("cash") >= 4500)
            {
                PlayerPrefs.SetInt("r_1" , 1);
                RiflesObjs[1].transform.GetChild(0).gameObject.SetActive(false);
                RiflesObjs[1].transform.GetChild(1).gameObject.SetActive(true);
                PlayerPrefs.SetInt("cash", PlayerPrefs.GetInt("cash") - 4500);
                cashText.text = PlayerPrefs.GetInt("cash").ToString();
                RiflesEquip(name);
            }
            else
            {
                cashInappPanel.SetActive(true);
                NotEnoughCoinsPanel.GetComponent<Animator>().SetTrigger("notEnough");
            }
        }
        else if(name == "_2")
        {
            // A gold-priced rifle, so a shortfall opens the gold panel instead of the cash panel.
            if (PlayerPrefs.GetInt("gold") >= 380)
            {
                PlayerPrefs.SetInt("r_2", 1);
                RiflesObjs[2].transform.GetChild(0).gameObject.SetActive(false);
                RiflesObjs[2].transform.GetChild(1).gameObject.SetActive(true);
                PlayerPrefs.SetInt("gold", PlayerPrefs.GetInt("gold") - 380);
                GoldText.text = PlayerPrefs.GetInt("gold").ToString();
                RiflesEquip(name);
            }
            else
            {
                goldInappPanel.SetActive(true);
                NotEnoughCoinsPanel.GetComponent<Animator>().SetTrigger("notEnough");
            }

        }
        else if (name == "_3")
        {
            if (PlayerPrefs.GetInt("cash") >= 10500)
            {
                PlayerPrefs.SetInt("r_3", 1);
                RiflesObjs[3].transform.GetChild(0).gameObject.SetActive(false);
                RiflesObjs[3].transform.GetChild(1).gameObject.SetActive(true);
                PlayerPrefs.SetInt("cash", PlayerPrefs.GetInt("cash") - 10500);
                cashText.text = PlayerPrefs.GetInt("cash").ToString();
                RiflesEquip(name);
            }
            else
            {
                cashInappPanel.SetActive(true);
                NotEnoughCoinsPanel.GetComponent<Animator>().SetTrigger("notEnough");
            }
        }
        else if (name == "_4")
        {
            if (PlayerPrefs.GetInt("cash") >= 18000)
            {
                PlayerPrefs.SetInt("r_4", 1);
                RiflesObjs[4].transform.GetChild(0).gameObject.SetActive(false);
                RiflesObjs[4].transform.GetChild(1).gameObject.SetActive(true);
                PlayerPrefs.SetInt("cash", PlayerPrefs.GetInt("cash") - 18000);
                cashText.text = PlayerPrefs.GetInt("cash").ToString();
                RiflesEquip(name);
            }
            else
            {
                cashInappPanel.SetActive(true);
                NotEnoughCoinsPanel.GetComponent<Animator>().SetTrigger("notEnough");
            }
        }
        else if (name == "_5")
        {
            if (PlayerPrefs.GetInt("cash") >= 25000)
            {
                PlayerPrefs.SetInt("r_5", 1);
                RiflesObjs[5].transform.GetChild(0).gameObject.SetActive(false);
                RiflesObjs[5].transform.GetChild(1).gameObject.SetActive(true);
                PlayerPrefs.SetInt("cash", PlayerPrefs.GetInt("cash") - 25000);
                cashText.text = PlayerPrefs.GetInt("cash").ToString();
                RiflesEquip(name);
            }
            else
            {
                cashInappPanel.SetActive(true);
                NotEnoughCoinsPanel.GetComponent<Animator>().SetTrigger("notEnough");
            }
        }
        else if (name == "_6")
        {
            // The last rifle index and another gold-priced branch. RiflesObjs needs at least seven
            // entries for this index.
            if (PlayerPrefs.GetInt("gold") >= 750)
            {
                PlayerPrefs.SetInt("r_6", 1);
                RiflesObjs[6].transform.GetChild(0).gameObject.SetActive(false);
                RiflesObjs[6].transform.GetChild(1).gameObject.SetActive(true);
                PlayerPrefs.SetInt("gold", PlayerPrefs.GetInt("gold") - 750);
                GoldText.text = PlayerPrefs.GetInt("gold").ToString();
                RiflesEquip(name);
            }
            else
            {
                goldInappPanel.SetActive(true);
                NotEnoughCoinsPanel.GetComponent<Animator>().SetTrigger("notEnough");
            }
        }
    }
    /// <summary>
    /// Stores the chosen index under "sniper", resets every sniper label to Equip and then marks
    /// only the chosen entry, so at most one label reads Equiped afterwards. It reads no ownership
    /// flag. Unknown names leave both the key and the labels unchanged.
    /// </summary>
    public void SniperEquip(string name)
    {
        if (name == "_0")
        {
            PlayerPrefs.SetInt("sniper", 0);
            // Every element must have the child 1, child 0, Text layout, or the loop fails before
            // the chosen label is set.
            foreach (var a in SnipersObjs)
            {
                a.transform.GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = "Equip";
            }
            SnipersObjs[0].transform.GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = "Equiped";
        }
        else if (name == "_1")
        {
            PlayerPrefs.SetInt("sniper", 1);
            foreach (var a in SnipersObjs)
            {
                a.transform.GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = "Equip";
            }
            SnipersObjs[1].transform.GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = "Equiped";
        }
        else if (name == "_2")
        {
            PlayerPrefs.SetInt("sniper", 2);
            foreach (var a in SnipersObjs)
            {
                a.transform.GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = "Equip";
            }
            SnipersObjs[2].transform.GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = "Equiped";
        }
        else if (name == "_3")
        {
            PlayerPrefs.SetInt("sniper", 3);
            foreach (var a in SnipersObjs)
            {
                a.transform.GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = "Equip";
            }
            SnipersObjs[3].transform.GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = "Equiped";
        }
        else if (name == "_4")
        {
            PlayerPrefs.SetInt("sniper", 4);
            foreach (var a in SnipersObjs)
            {
                a.transform.GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = "Equip";
            }
            SnipersObjs[4].transform.GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = "Equiped";
        }
        else if (name == "_5")
        {
            PlayerPrefs.SetInt("sniper", 5);
            foreach (var a in SnipersObjs)
            {
                a.transform.GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = "Equip";
            }
            SnipersObjs[5].transform.GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = "Equiped";
        }
    }

    /// <summary>
    /// Works like SniperEquip, using the "rifle" key, RiflesObjs and indexes _0 to _6.
    /// </summary>
    public void RiflesEquip(string name)
    {
        if (name == "_0")
        {
            PlayerPrefs.SetInt("rifle", 0);
            // Resetting all labels first means switching from index 3 to index 0 clears the old
            // Equiped text before the new one is written.
            foreach (var a in RiflesObjs)
            {
                a.transform.GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = "Equip";
            }
            RiflesObjs[0].transform.GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = "Equiped";
        }
        else if(name == "_1")
        {
            PlayerPrefs.SetInt("rifle", 1);
            foreach (var a in RiflesObjs)
            {
                a.transform.GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = "Equip";
            }
            RiflesObjs[1].transform.GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = "Equiped";
        }
        else if (name == "_2")
        {
            PlayerPrefs.SetInt("rifle", 2);
            foreach (var a in RiflesObjs)
            {
                a.transform.GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = "Equip";
            }
            RiflesObjs[2].transform.GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = "Equiped";
        }
        else if (name == "_3")
        {
            PlayerPrefs.SetInt("rifle", 3);
            foreach (var a in RiflesObjs)
            {
                a.transform.GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = "Equip";
            }
            RiflesObjs[3].transform.GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = "Equiped";
        }
        else if (name == "_4")
        {
            PlayerPrefs.SetInt("rifle", 4);
            foreach (var a in RiflesObjs)
            {
                a.transform.GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = "Equip";
            }
            RiflesObjs[4].transform.GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = "Equiped";
        }
        else if (name == "_5")
        {
            PlayerPrefs.SetInt("rifle", 5);
            foreach (var a in RiflesObjs)
            {
                a.transform.GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = "Equip";
            }
            RiflesObjs[5].transform.GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = "Equiped";
        }
        else if (name == "_6")
        {
            PlayerPrefs.SetInt("rifle", 6);
            foreach (var a in RiflesObjs)
            {
                a.transform.GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = "Equip";
            }
            RiflesObjs[6].transform.GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = "Equiped";
        }
    }

    /// <summary>
    /// Sets each entry's pair of buy and owned buttons from its ownership flag, then labels the
    /// equipped sniper and rifle. Entry 0 of each list reads its flag with a default of 1, so the
    /// first sniper and the first rifle count as owned on a new save. Every other entry needs its
    /// flag to be exactly 1.
    /// </summary>
    public void gunsInitialization()
    {

        // The default of 1 treats the starting sniper as owned when "s_0" has never been saved.
        if (PlayerPrefs.GetInt("s_0", 1) == 1)
        {
            SnipersObjs[0].transform.GetChild(0).gameObject.SetActive(false);
            SnipersObjs[0].transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            SnipersObjs[0].transform.GetChild(0).gameObject.SetActive(true);
            SnipersObjs[0].transform.GetChild(1).gameObject.SetActive(false);
        }
        // Without a default, a missing key reads 0, so the buy button stays visible and the owned
        // button is hidden.
        if (PlayerPrefs.GetInt("s_1") == 1)
        {
            SnipersObjs[1].transform.GetChild(0).gameObject.SetActive(false);
            SnipersObjs[1].transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            SnipersObjs[1].transform.GetChild(0).gameObject.SetActive(true);
            SnipersObjs[1].transform.GetChild(1).gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("s_2") == 1)
        {
            SnipersObjs[2].transform.GetChild(0).gameObject.SetActive(false);
            SnipersObjs[2].transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            SnipersObjs[2].transform.GetChild(0).gameObject.SetActive(true);
            SnipersObjs[2].transform.GetChild(1).gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("s_3") == 1)
        {
            SnipersObjs[3].transform.GetChild(0).gameObject.SetActive(false);
            SnipersObjs[3].transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            SnipersObjs[3].transform.GetChild(0).gameObject.SetActive(true);
            SnipersObjs[3].transform.GetChild(1).gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("s_4") == 1)
        {
            SnipersObjs[4].transform.GetChild(0).gameObject.SetActive(false);
            SnipersObjs[4].transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            SnipersObjs[4].transform.GetChild(0).gameObject.SetActive(true);
            SnipersObjs[4].transform.GetChild(1).gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("s_5") == 1)
        {
            SnipersObjs[5].transform.GetChild(0).gameObject.SetActive(false);
            SnipersObjs[5].transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            SnipersObjs[5].transform.GetChild(0).gameObject.SetActive(true);
            SnipersObjs[5].transform.GetChild(1).gameObject.SetActive(false);
        }

        // The rifle list uses the same rule: index 0 is owned by default and the others need a
        // stored 1.
        if (PlayerPrefs.GetInt("r_0", 1) == 1)
        {
            RiflesObjs[0].transform.GetChild(0).gameObject.SetActive(false);
            RiflesObjs[0].transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            RiflesObjs[0].transform.GetChild(0).gameObject.SetActive(true);
            RiflesObjs[0].transform.GetChild(1).gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("r_1") == 1)
        {
            RiflesObjs[1].transform.GetChild(0).gameObject.SetActive(false);
            RiflesObjs[1].transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            RiflesObjs[1].transform.GetChild(0).gameObject.SetActive(true);
            RiflesObjs[1].transform.GetChild(1).gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("r_2") == 1)
        {
            RiflesObjs[2].transform.GetChild(0).gameObject.SetActive(false);
            RiflesObjs[2].transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            RiflesObjs[2].transform.GetChild(0).gameObject.SetActive(true);
            RiflesObjs[2].transform.GetChild(1).gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("r_3") == 1)
        {
            RiflesObjs[3].transform.GetChild(0).gameObject.SetActive(false);
            RiflesObjs[3].transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            RiflesObjs[3].transform.GetChild(0).gameObject.SetActive(true);
            RiflesObjs[3].transform.GetChild(1).gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("r_4") == 1)
        {
            RiflesObjs[4].transform.GetChild(0).gameObject.SetActive(false);
            RiflesObjs[4].transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            RiflesObjs[4].transform.GetChild(0).gameObject.SetActive(true);
            RiflesObjs[4].transform.GetChild(1).gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("r_5") == 1)
        {
            RiflesObjs[5].transform.GetChild(0).gameObject.SetActive(false);
            RiflesObjs[5].transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            RiflesObjs[5].transform.GetChild(0).gameObject.SetActive(true);
            RiflesObjs[5].transform.GetChild(1).gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("r_6") == 1)
        {
            RiflesObjs[6].transform.GetChild(0).gameObject.SetActive(false);
            RiflesObjs[6].transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            RiflesObjs[6].transform.GetChild(0).gameObject.SetActive(true);
            RiflesObjs[6].transform.GetChild(1).gameObject.SetActive(false);
        }
        // The equipped index defaults to 0, which matches the starting weapon that is owned by
        // default. The stored index must lie inside the array. The loop writes the same label once
        // per element, so the result is the same as a single write.
        foreach (var a in SnipersObjs)
        {
            SnipersObjs[PlayerPrefs.GetInt("sniper")].transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Equiped";
        }
        // The rifle label is set the same way from the "rifle" key, which also defaults to 0.
        foreach (var a in RiflesObjs)
        {
            RiflesObjs[PlayerPrefs.GetInt("rifle")].transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Equiped";
        }
    }

    /// <summary>
    /// Fills the four stat bars from a fixed table keyed by SliderMenu.currentweapon, and shows the
    /// owned badge when that index's flag is 1 in the category chosen by isRifle. Snipers and
    /// rifles share the same table. A value outside 0 to 6 matches no branch, so the bars and badge
    /// keep what they showed last. Update calls this every frame.
    /// </summary>
    public void GunPowerValues()
    {
        if (SliderMenu.currentweapon == 0)
        {
            PowerText[0].text = "2/10";
            PowerText[1].text = "3/10";
            PowerText[2].text = "4/10";
            PowerText[3].text = "3/10";
            // Each fill is the text value divided by ten, so 2/10 gives 0.2.
            PowerImage[0].fillAmount = 0.2f;
            PowerImage[1].fillAmount = 0.3f;
            PowerImage[2].fillAmount = 0.4f;
            PowerImage[3].fillAmount = 0.3f;

            if (isRifle == false)
            {
                // Only index 0 reads its flag with a default of 1, matching gunsInitialization, so
                // the starting weapon shows as owned on a new save.
                if (PlayerPrefs.GetInt("s_" + SliderMenu.currentweapon, 1) == 1)
                {
                    OwnedImage.gameObject.SetActive(true);
                }
                else
                {
                    OwnedImage.gameObject.SetActive(false);
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("r_"+SliderMenu.currentweapon, 1) == 1)
                {
                    OwnedImage.gameObject.SetActive(true);
                }
                else
                {
                    OwnedImage.gameObject.SetActive(false);
                }
            }
        }
        else if (SliderMenu.currentweapon == 1)
        {
            PowerText[0].text = "4/10";
            PowerText[1].text = "5/10";
            PowerText[2].text = "4/10";
            PowerText[3].text = "5/10";
            PowerImage[0].fillAmount = 0.4f;
            PowerImage[1].fillAmount = 0.5f;
            PowerImage[2].fillAmount = 0.4f;
            PowerImage[3].fillAmount = 0.5f;
            if (isRifle == false)
            {
                // From index 1 on, a missing key reads 0, so the badge stays hidden until a
                // purchase or package writes a 1.
                if (PlayerPrefs.GetInt("s_" + SliderMenu.currentweapon) == 1)
                {
                    OwnedImage.gameObject.SetActive(true);
                }
                else
                {
                    OwnedImage.gameObject.SetActive(false);
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("r_" + SliderMenu.currentweapon) == 1)
                {
                    OwnedImage.gameObject.SetActive(true);
                }
                else
                {
                    OwnedImage.gameObject.SetActive(false);
                }
            }
        }
        else if (SliderMenu.currentweapon == 2)
        {
            PowerText[0].text = "6/10";
            PowerText[1].text = "4/10";
            PowerText[2].text = "5/10";
            PowerText[3].text = "6/10";
            PowerImage[0].fillAmount = 0.6f;
            PowerImage[1].fillAmount = 0.4f;
            PowerImage[2].fillAmount = 0.5f;
            PowerImage[3].fillAmount = 0.6f;
            // Logs the rifle flag for index 2 to the console on every frame this index is
            // selected, whichever category is shown.
            print(PlayerPrefs.GetInt("r_" + SliderMenu.currentweapon));
            if (isRifle == false)
            {
                if (PlayerPrefs.GetInt("s_" + SliderMenu.currentweapon) == 1)
                {
                    OwnedImage.gameObject.SetActive(true);
                }
                else
                {
                    OwnedImage.gameObject.SetActive(false);
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("r_" + SliderMenu.currentweapon) == 1)
                {
                    OwnedImage.gameObject.SetActive(true);
                }
                else
                {
                    OwnedImage.gameObject.SetActive(false);
                }
            }
        }
        else if (SliderMenu.currentweapon == 3)
        {
            PowerText[0].text = "8/10";
            PowerText[1].text = "5/10";
            PowerText[2].text = "7/10";
            PowerText[3].text = "8/10";
            PowerImage[0].fillAmount = 0.8f;
            PowerImage[1].fillAmount = 0.5f;
            PowerImage[2].fillAmount = 0.7f;
            PowerImage[3].fillAmount = 0.8f;
            if (isRifle == false)
            {
                if (PlayerPrefs.GetInt("s_" + SliderMenu.currentweapon) == 1)
                {
                    OwnedImage.gameObject.SetActive(true);
                }
                else
                {
                    OwnedImage.gameObject.SetActive(false);
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("r_" + SliderMenu.currentweapon) == 1)
                {
                    OwnedImage.gameObject.SetActive(true);
                }
                else
                {
                    OwnedImage.gameObject.SetActive(false);
                }
            }
        }
        else if (SliderMenu.currentweapon == 4)
        {
            PowerText[0].text = "7/10";
            PowerText[1].text = "8/10";
            PowerText[2].text = "8/10";
            PowerText[3].text = "9/10";
            PowerImage[0].fillAmount = 0.7f;
            PowerImage[1].fillAmount = 0.8f;
            PowerImage[2].fillAmount = 0.8f;
            PowerImage[3].fillAmount = 0.9f;
            if (isRifle == false)
            {
                if (PlayerPrefs.GetInt("s_" + SliderMenu.currentweapon) == 1)
                {
                    OwnedImage.gameObject.SetActive(true);
                }
                else
                {
                    OwnedImage.gameObject.SetActive(false);
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("r_" + SliderMenu.currentweapon) == 1)
                {
                    OwnedImage.gameObject.SetActive(true);
                }
                else
                {
                    OwnedImage.gameObject.SetActive(false);
                }
            }
        }
        else if (SliderMenu.currentweapon == 5)
        {
            PowerText[0].text = "9/10";
            PowerText[1].text = "8/10";
            PowerText[2].text = "9/10";
            PowerText[3].text = "8/10";
            PowerImage[0].fillAmount = 0.9f;
            PowerImage[1].fillAmount = 0.8f;
            PowerImage[2].fillAmount = 0.9f;
            PowerImage[3].fillAmount = 0.8f;
            if (isRifle == false)
            {
                if (PlayerPrefs.GetInt("s_" + SliderMenu.currentweapon) == 1)
                {
                    OwnedImage.gameObject.SetActive(true);
                }
                else
                {
                    OwnedImage.gameObject.SetActive(false);
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("r_" + SliderMenu.currentweapon) == 1)
                {
                    OwnedImage.gameObject.SetActive(true);
                }
                else
                {
                    OwnedImage.gameObject.SetActive(false);
                }
            }
        }
        else if (SliderMenu.currentweapon == 6)
        {
            PowerText[0].text = "9/10";
            PowerText[1].text = "10/10";
            PowerText[2].text = "9/10";
            PowerText[3].text = "10/10";
            PowerImage[0].fillAmount = 0.9f;
            // Index 6 reaches the top of the scale, so 10/10 maps to a full fill of 1.
            PowerImage[1].fillAmount = 1f;
            PowerImage[2].fillAmount = 0.9f;
            PowerImage[3].fillAmount = 1f;
            if (isRifle == false)
            {
                // When snipers are shown at this index, the check reads "s_6", which no method in
                // this class writes.
                if (PlayerPrefs.GetInt("s_" + SliderMenu.currentweapon) == 1)
                {
                    OwnedImage.gameObject.SetActive(true);
                }
                else
                {
                    OwnedImage.gameObject.SetActive(false);
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("r_" + SliderMenu.currentweapon) == 1)
                {
                    OwnedImage.gameObject.SetActive(true);
                }
                else
                {
                    OwnedImage.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Switches between the sniper and rifle tabs or opens the elite package panel. Any name other
    /// than "snipers" or "rifles" takes the last branch and opens that panel. For every name except
    /// "elitePackage", it also moves the disabled-button marker to the button that raised the
    /// event.
    /// </summary>
    public void ChangePanel(string name)
    {
        if (name != "elitePackage")
        {
            if (SelectedButton != null)
            {
                // The previous tab button is re-enabled first. On the first call there is none, so
                // this step is skipped.
                SelectedButton.GetComponent<Button>().interactable = true;
            }
            // This relies on being called from a UI click, when the event system's selected object
            // is the clicked button, and that object must carry a Button component.
            SelectedButton = EventSystem.current.currentSelectedGameObject;
            SelectedButton.GetComponent<Button>().interactable = false;
            CurrentPanelname = name;
        }
        if (name == "snipers")
        {
            // Setting isRifle here switches the prefix that GunPowerValues checks for the owned
            // badge from the next frame on.
            isRifle = false;
            foreach (var a in rifleElementsToEnable)
            {
                a.SetActive(false);
            }
            foreach (var a in SniperElementsToEnable)
            {
                a.SetActive(true);
            }
        }
        else if(name == "rifles")
        {
            // One list is turned off before the other is turned on, so an object in both lists
            // ends up active on either tab.
            foreach (var a in SniperElementsToEnable)
            {
                a.SetActive(false);
            }
            foreach (var a in rifleElementsToEnable)
            {
                a.SetActive(true);
            }
            isRifle = true;
        }
        else
        {
            elitePackagePanel.SetActive(true);
        }
    }

    public void back()
    {
        // Loads the scene at build index 1.
        Application.LoadLevel(1);
    }

    /// <summary>
    /// These openers show one top-up panel without closing the others. BackInapp is the shared way
    /// to close them.
    /// </summary>
    public void cashInapp()
    {
        cashInappPanel.SetActive(true);
    }

    public void GoldInapp()
    {
        goldInappPanel.SetActive(true);
    }
    public void EnergyInapp()
    {
        energyInappPanel.SetActive(true);
    }

    /// <summary>
    /// Closes all four purchase panels, whichever are open. It runs after a successful energy
    /// purchase and before the gold panel opens when a package purchase fails.
    /// </summary>
    public void BackInapp()
    {
        goldInappPanel.SetActive(false);
        cashInappPanel.SetActive(false);
        energyInappPanel.SetActive(false);
        elitePackagePanel.SetActive(false);
    }
    /// <summary>
    /// Trades the given gold amount for 15 energy. For example, with 100 gold, a cost of 50 and 3
    /// energy, the result is 50 gold and 18 energy, and all purchase panels close. A shortfall
    /// swaps the energy panel for the gold top-up panel.
    /// </summary>
    public void energyThroughGold(int gold)
    {
        if (PlayerPrefs.GetInt("gold") >= gold)
        {
            PlayerPrefs.SetInt("gold", PlayerPrefs.GetInt("gold") - gold);
            // Energy is read with the default of 15 before adding, so on a new save the first
            // purchase stores 30.
            PlayerPrefs.SetInt("energy", PlayerPrefs.GetInt("energy", 15) + 15);
            GoldText.text = PlayerPrefs.GetInt("gold").ToString();
            energyText.text = PlayerPrefs.GetInt("energy", 15).ToString();
            BackInapp();
        }
        else
        {
            energyInappPanel.SetActive(false);
            goldInappPanel.SetActive(true);
        }
    }
    /// <summary>
    /// Each reward method forwards to AdsManager.Instance with no check here. Update rewrites only
    /// the energy label every frame, while this class rewrites the cash and gold labels only in
    /// Start and after its own purchases.
    /// </summary>
    public void cashReward()
    {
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

    /// <summary>
    /// Charges 2000 gold, sets "r_1" to "r_6" to 1 and records "allRifles". It then reloads the
    /// active scene, so Start rebuilds every button and the package's owned marker from the stored
    /// flags. Entry 0 is left to its default-owned rule. On a shortfall it plays the not-enough
    /// animation, closes the purchase panels and opens the gold top-up panel.
    /// </summary>
    public void BuyAllRifles()
    {
        if (PlayerPrefs.GetInt("gold") >= 2000)
        {
            PlayerPrefs.SetInt("gold", PlayerPrefs.GetInt("gold") - 2000);
            for (int i = 1; i<=6; i++)
            {
                PlayerPrefs.SetInt("r_"+i, 1);
            }
            PlayerPrefs.SetInt("allRifles", 1);
            // Reloading runs Start again, and that is what refreshes the gold label and buttons;
            // nothing is updated in place here.
            Application.LoadLevel(Application.loadedLevel);
        }
        else
        {
            NotEnoughCoinsPanel.GetComponent<Animator>().SetTrigger("notEnough");
            // BackInapp also closes the elite package panel, so afterwards only the gold panel is
            // open.
            BackInapp();
            goldInappPanel.SetActive(true);
        }
    }
    /// <summary>
    /// Works like BuyAllRifles, at 2500 gold, for "s_1" to "s_5" and the "allSnipers" flag. Start
    /// then swaps goldButtonForEllitePackage[1] for its owned counterpart.
    /// </summary>
    public void BuyAllSniper()
    {
        if (PlayerPrefs.GetInt("gold") >= 2500)
        {
            PlayerPrefs.SetInt("gold", PlayerPrefs.GetInt("gold") - 2500);
            for (int i = 1; i <= 5; i++)
            {
                PlayerPrefs.SetInt("s_" + i, 1);
            }
            PlayerPrefs.SetInt("allSnipers", 1);
            Application.LoadLevel(Application.loadedLevel);
        }
        else
        {
            NotEnoughCoinsPanel.GetComponent<Animator>().SetTrigger("notEnough");
            BackInapp();
            goldInappPanel.SetActive(true);
        }
    }
}
