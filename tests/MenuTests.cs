// The menu jobs played through the example's scenes and buttons, then the rules they rest on:
// the shop's prices and short-funds branches, the lottery's sectors and countdown, the level unlocks and
// stars, and the briefing's 3-energy start.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test restarts the game through Open, so PlayerPrefs and the menu start from first-run
/// values. The tests run one at a time because they share the engine, PlayerPrefs and static fields
/// such as MainMenu.isSound and Level_Selection.currentLevel.
/// </summary>
public class MenuTests
{
    /// <summary>The menu, the shop, the lottery and the briefing: the scenes with top-ups and the energy countdown.</summary>
    static readonly string[][] TopUpScenes = { new string[0], new[] { "store" }, new[] { "lottery" }, new[] { "play", "level1" } };
    /// <summary>
    /// These are the wheel's eight sectors in order, each 45 degrees wide, indexed by the wheel's z
    /// angle divided by 45. For example, 120 degrees gives index 2, which pays 5 energy.
    /// </summary>
    static readonly (string key, int amount)[] Sectors = { ("cash", 1500), ("gold", 15), ("energy", 5), ("cash", 1000), ("gold", 25), ("cash", 2000), ("energy", 10), ("gold", 50) };

    /// <summary>Starts the game and goes on through the given buttons, letting each new scene start.</summary>
    static void Open(params string[] taps)
    {
        Host.Start();
        // Host.Start has already run 0.1 s. This second step lets the Menu scene, loaded by the
        // Start scene, run its own start before any tap.
        Host.Do("run 0.1");
        // After each tap, a short run lets the newly loaded scene start, so the next button exists
        // before it is tapped.
        foreach (string name in taps) { Tap(name); Host.Do("run 0.1"); }
    }

    /// <summary>
    /// Checking the reply makes a missing or failed tap fail right here rather than at a later,
    /// less clear assertion.
    /// </summary>
    static void Tap(string name) { Assert.Equal("tapped " + name, Host.Do("tap " + name)); }
    /// <summary>
    /// Host.Find returns null for an unknown name, so these helpers throw on a misspelt object
    /// instead of returning a default.
    /// </summary>
    static string Text(string name) { return Host.Find<Text>(name).text; }
    static bool Active(string name) { return Host.Find(name).activeInHierarchy; }
    /// <summary>
    /// A key that was never saved reads as 0.
    /// </summary>
    static int Pref(string key) { return PlayerPrefs.GetInt(key); }
    static string Sprite(string name) { return Host.Find<Image>(name).sprite.name; }
    static bool Interactable(string name) { return Host.Find<Button>(name).interactable; }

    [Fact]
    public void StartKeepsTheLastingObjectsAndOpensTheMenuWithTheFirstRunValues()
    {
        Open();
        // The Start scene shows the banner and hands over to scene 1, so these three notes are the
        // whole first-run log.
        Assert.Equal(new[] { "load 0 Start", "ad banner shown", "load 1 Menu" }, Host.Notes);
        Assert.NotNull(Host.Find("AdsManager"));
        Assert.NotNull(Host.Find("spinReward"));
        Assert.True(Host.Find<AudioSource>("BackGroundMusic").isPlaying);
        Assert.Equal(new[] { "500", "10", "15", "weapon 1", "weapon 1" }, new[] { "cashText", "goldText", "energyText", "rifleName", "sniperName" }.Select(Text));
        Assert.Equal(new[] { "rifle0", "sniper0" }, new[] { Sprite("rifleImage"), Sprite("sniperImage") });
        Assert.True(Active("lotteryNotification"));
    }

    [Fact]
    public void SoundButtonFlipsTheSavedChoiceItsSpriteAndTheListener()
    {
        Open();
        Tap("sound");
        // Tapping sound saves SOUND as 1 and pauses the listener, so the static flag reads false.
        Assert.Equal((1, "soundOff", true, false), (Pref("SOUND"), Sprite("sound"), AudioListener.pause, MainMenu.isSound));
        // Reloading the menu shows the saved choice being read back, not just kept in memory.
        Host.Do("load Menu");
        Host.Do("run 0.1");
        Assert.Equal(("soundOff", false), (Sprite("sound"), MainMenu.isSound));
        Tap("sound");
        Assert.Equal((0, "soundOn", false, true), (Pref("SOUND"), Sprite("sound"), AudioListener.pause, MainMenu.isSound));
        // Forcing a pause before loading gameplay shows that scene 4 reapplies the saved SOUND of
        // 0.
        AudioListener.pause = true;
        Host.Do("load 4");
        Assert.False(AudioListener.pause); // the choice carries into gameplay
    }

    [Fact]
    public void BackTogglesTheQuitPanelAndYesQuits()
    {
        Open();
        Tap("back");
        Assert.True(Active("QuitPanel"));
        Tap("back");
        Assert.False(Active("QuitPanel"));
        Tap("back");
        Tap("quitYes");
        Assert.Equal("quit", Host.Notes.Last());
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void RateUsAndTheMoreGamesAdOpenTheirUrls()
    {
        Open();
        Tap("rateUs");
        Tap("ad1");
        Assert.Equal(new[] { "url https://play.google.com/store/apps/details?id=com.example.shootergame", "url https://play.google.com/store/apps/developer?id=Example+Games" },
            Host.Notes.Where(n => n.StartsWith("url ")));
    }

    [Fact]
    public void GoldBuysEnergyInEveryMenuAndTooLittleGoldOpensTheGoldPanel()
    {
        foreach (string[] path in TopUpScenes)
        {
            Open(path);
            Tap("energy");
            Tap("energyForGold");
            // The trace runs from 10 gold and 15 energy: one trade spends 5 gold and adds 15
            // energy, giving 5 and 30.
            Assert.Equal((5, 30, "30"), (Pref("gold"), Pref("energy"), Text("energyText")));
            Assert.False(Active("energyInappPanel"));
            // With 4 gold, below the 5-gold cost, nothing changes and the gold top-up opens in
            // place of the energy one.
            PlayerPrefs.SetInt("gold", 4);
            Tap("energy");
            Tap("energyForGold");
            Assert.Equal((4, 30), (Pref("gold"), Pref("energy")));
            Assert.False(Active("energyInappPanel"));
            Assert.True(Active("goldInappPanel"));
        }
    }

    [Fact]
    public void RewardedAdsPayInEveryMenuAndBacksShowOrHideAds()
    {
        foreach (string[] path in TopUpScenes)
        {
            Open(path);
            foreach (string kind in new[] { "cash", "gold", "energy" }) { Tap(kind); Tap(kind + "Reward"); }
            // Each reward adds to the first-run value: cash 500 to 1000, gold 10 to 20, energy 15
            // to 30.
            Assert.Equal((1000, 20, 30), (Pref("cash"), Pref("gold"), Pref("energy")));
            // Open clears Notes, so the count is for this path alone.
            Assert.Equal(3, Host.Notes.Count(n => n == "ad rewardedVideo"));
        }
        // This runs after the loop, so back is pressed in the briefing, the last path. It hides
        // the banner and returns to level selection, and a second back shows a video ad and
        // reaches the menu.
        Tap("back");
        Assert.Equal(new[] { "ad banner hidden", "load 2 LevelSelection" }, Host.Notes.Skip(Host.Notes.Count - 2));
        Host.Do("run 0.1");
        Tap("back");
        Assert.Equal(new[] { "ad video", "load 1 Menu" }, Host.Notes.Skip(Host.Notes.Count - 2));
    }

    [Fact]
    public void EnergyBelowNineGrowsEvery120SecondsAndEveryMenuShowsTheCountdown()
    {
        Open();
        PlayerPrefs.SetInt("energy", 7);
        // From 7, a point is expected at once with the 120-second count restarted, reading 119
        // after 0.1 s. This shows regeneration starts as soon as energy drops below nine.
        Host.Do("run 0.1");
        Assert.Equal((8, 119), (Pref("energy"), Pref("energyTimer")));
        // After 90 more seconds about 29 seconds remain, so every scene below should show 00:28 or
        // 00:29.
        Host.Do("run 90");
        foreach (string[] path in TopUpScenes)
        {
            foreach (string name in path) { Tap(name); Host.Do("run 0.1"); }
            Assert.True(Active("energyWaitPanel"));
            Assert.Equal("8", Text("energyText"));
            Assert.Matches("^00:2[89]$", Text("energyTime"));
            // The ring fills as the count runs down. For example, 29 seconds left gives 1 − 29/120
            // ≈ 0.758, checked to three decimals.
            Assert.Equal(1 - Pref("energyTimer") / 120f, Host.Find<Image>("ring").fillAmount, 3);
            if (path.Length == 1) { Tap("back"); Host.Do("run 0.1"); }
        }
        // 30 more seconds passes the end of the count, giving the ninth point, and the wait panel
        // closes at nine.
        Host.Do("run 30");
        Assert.Equal(9, Pref("energy"));
        Assert.False(Active("energyWaitPanel"));
        // Energy stays at nine even after a full cycle, so waiting never regenerates past nine.
        Host.Do("run 130");
        Assert.Equal(9, Pref("energy"));
    }

    [Fact]
    public void LevelSelectionSwapsPanelsChoosesTheModeAndALevelOpensTheBriefing()
    {
        Open("play");
        Assert.True(Interactable("level1"));
        Assert.False(Interactable("level2"));
        Tap("LevelNext");
        // Each arrow swaps the two level panels and disables itself once its end is reached.
        Assert.Equal((false, true, false, true), (Active("levelsPanel1"), Active("levelsPanel2"), Interactable("LevelNext"), Interactable("LevelPrevious")));
        Tap("LevelPrevious");
        Assert.Equal((true, false, true, false), (Active("levelsPanel1"), Active("levelsPanel2"), Interactable("LevelNext"), Interactable("LevelPrevious")));
        Tap("modeVehicle");
        Assert.Equal(2, Level_Selection.currentMode);
        Tap("modeFoot");
        // Foot mode is reselected so level 1 is checked with mode 1 after vehicle mode has set 2.
        Tap("level1");
        Assert.Equal((1, 1, 1, 1f, 3, 70f, false, false), (Level_Selection.currentLevel, Level_Selection.currentMode, Level_Selection.currentSkybox,
            Level_Selection.currentDifficulty, Level_Selection.CurrentEnemies, Level_Selection.currentTime, Level_Selection.isEnemyVehicle, Level_Selection.isEnemyDrone));
        Assert.Equal("load 3 Mission", Host.Notes.Last());
    }

    [Fact]
    public void BriefingShowsTheTimeStartsOnEnergyAndPlaysTheLevel()
    {
        Open("play", "level1");
        // The level's 70 seconds are shown as minutes and seconds.
        Assert.Equal("Complete in less then: 01:10 sec", Text("time"));
        Tap("start");
        // Start takes 3 of the first-run 15 energy and then locks itself while the start animation
        // plays.
        Assert.Equal((12, "12", "start", false), (Pref("energy"), Text("energyText"), Host.Find<Animator>("Mission").currentState, Interactable("start")));
        Tap("store");
        Assert.Equal("load 5 Shop", Host.Notes.Last());
        Host.Do("load Mission");
        Host.Do("run 0.1");
        // The play button is invoked directly rather than through Tap.
        Host.Find<Button>("play").onClick.Invoke();
        Assert.True(Active("LoadingPanel"));
        Host.Do("run 0.02");
        // The game scene must load right after the last video ad, once the short loading run ends.
        Assert.Equal("load 4 Game", Host.Notes[Host.Notes.LastIndexOf("ad video") + 1]);
    }

    [Fact]
    public void StartCostsThreeEnergyAndBelowThreeOpensTheEnergyPanel()
    {
        Open("play", "level1");
        spinReward.energyTime = 60;
        PlayerPrefs.SetInt("energy", 3);
        // Exactly 3 energy is enough: start spends it all and leaves 0.
        Tap("start");
        Assert.Equal((0, false), (Pref("energy"), Interactable("start")));
        Host.Do("load Mission");
        Host.Do("run 0.1");
        // With 0 energy the briefing stays open and start stays usable, but only the energy top-up
        // opens.
        Tap("start");
        Assert.Equal((0, true, true, "briefing"), (Pref("energy"), Interactable("start"), Active("energyInappPanel"), Host.Find<Animator>("Mission").currentState));
    }

    [Fact]
    public void LevelsUnlockUpToTheSavedOneAndShowTheirEarnedStars()
    {
        Open();
        // A saved 11 unlocks levels 1 to 12.
        PlayerPrefs.SetInt("levels", 11);
        // Levels read star keys offset by one, so level n shows star(n−1). Here level 4 shows
        // three stars, and through star10 = 2 level 11 shows two.
        for (int stars = 0; stars <= 3; stars++) PlayerPrefs.SetInt("star" + stars, stars);
        PlayerPrefs.SetInt("star10", 2);
        Tap("play");
        Host.Do("run 0.1");
        for (int level = 1; level <= 20; level++)
        {
            Transform button = Host.Find("level" + level).transform;
            bool open = level <= 12;
            int earned = Pref("star" + (level - 1));
            Assert.Equal(open, button.GetComponent<Button>().interactable);
            // Children 0 to 3 show only on unlocked buttons and child 4 only on locked ones, so
            // each level shows exactly one of the two looks.
            Assert.Equal(new[] { open, open, open, open, !open }, Enumerable.Range(0, 5).Select(i => button.GetChild(i).gameObject.activeSelf));
            // Star i is full when the earned count is at least i. Unset keys read 0, so levels
            // above 11 show all empty.
            Assert.Equal(Enumerable.Range(1, 3).Select(star => earned >= star ? "starFull" : "starEmpty"), Enumerable.Range(1, 3).Select(i => button.GetChild(i).GetComponent<Image>().sprite.name));
        }
    }

    [Fact]
    public void ShopBuysAndEquipsAGunFollowsTheCarouselAndSwitchesLists()
    {
        Open("store");
        PlayerPrefs.SetInt("cash", 5000);
        Assert.Equal(("2/10", true), (Text("power1"), Active("owned")));
        Tap("next");
        // Next moves the carousel to rifle 1, which is not owned, and shows its power stat.
        Assert.Equal((1, "4/10", false), (SliderMenu.currentweapon, Text("power1"), Active("owned")));
        Tap("buy");
        // Rifle 1 costs 4500, leaving 500 of the 5000. Buying also equips it, which is why rifle
        // reads 1.
        Assert.Equal((1, 500, "500", 1, true), (Pref("r_1"), Pref("cash"), Text("cashText"), Pref("rifle"), Active("owned")));
        Assert.Equal(new[] { "Equip", "Equiped" }, new[] { "rifle0", "rifle1" }.Select(g => Host.Find(g).transform.GetChild(1).GetChild(0).GetComponent<Text>().text));
        Tap("snipers");
        // Switching lists resets the carousel to gun 0.
        Assert.Equal((true, false, false, 0), (Active("sniperSlider"), Active("rifleSlider"), Interactable("snipers"), SliderMenu.currentweapon));
        Tap("rifles");
        Assert.Equal((false, true, true, false), (Active("sniperSlider"), Active("rifleSlider"), Interactable("snipers"), Interactable("rifles")));
        Tap("sniperPanel");
        Assert.Equal((true, false, false), (Active("SniperPanel"), Active("RiflesPanel"), Active("OtherPanel")));
        Tap("otherPanel");
        Assert.Equal((false, false, true), (Active("SniperPanel"), Active("RiflesPanel"), Active("OtherPanel")));
        Tap("back");
        Host.Do("run 0.1");
        // The menu reads the equipped rifle index 1, showing its sprite and the name "weapon 2".
        Assert.Equal(("weapon 2", "rifle1"), (Text("rifleName"), Sprite("rifleImage")));
    }

    [Fact]
    public void EveryGunCostsItsPriceAndShortFundsOpenTheirTopUpAndTheWarning()
    {
        // Prices are listed from gun 1 onward, in carousel order, because gun 0 is owned from the
        // start.
        var prices = new[] {
            ("rifles", new[] { ("cash", 4500), ("gold", 380), ("cash", 10500), ("cash", 18000), ("cash", 25000), ("gold", 750) }),
            ("snipers", new[] { ("cash", 7500), ("cash", 15500), ("gold", 450), ("cash", 30000), ("gold", 1500) }) };
        Open("store");
        foreach (var (tab, guns) in prices)
        {
            Tap(tab);
            for (int i = 1; i <= guns.Length; i++)
            {
                var (money, price) = guns[i - 1];
                Tap("next");
                // One unit short of the price must leave the gun unbought and the money untouched.
                // It opens that currency's top-up and plays the warning animation.
                PlayerPrefs.SetInt(money, price - 1);
                Tap("buy");
                // The ownership key joins the tab's first letter and the gun number, for example
                // r_3 or s_2.
                Assert.Equal((0, price - 1, true), (Pref(tab[0] + "_" + i), Pref(money), Active(money + "InappPanel")));
                Assert.Equal("notEnough", Host.Find<Animator>("NotEnoughCoinsPanel").currentState);
                Tap("closeInapp");
                PlayerPrefs.SetInt(money, price);
                Tap("buy");
                // Paying the exact price spends it all and equips that gun.
                Assert.Equal((1, 0, i), (Pref(tab[0] + "_" + i), Pref(money), Pref(tab == "rifles" ? "rifle" : "sniper")));
            }
        }
    }

    [Fact]
    public void BundlesOwnEveryGunOrAskForGold()
    {
        Open("store");
        PlayerPrefs.SetInt("gold", 2499);
        Tap("elitePackage");
        Tap("BuyAllSniper");
        // 2499 gold is too little for all snipers. The bundle panel closes and the gold top-up
        // opens.
        Assert.Equal((0, false, true), (Pref("allSnipers"), Active("elitePackagePanel"), Active("goldInappPanel")));
        Tap("closeInapp");
        Tap("elitePackage");
        Tap("BuyAllRifles");
        Host.Do("run 0.1");
        // All rifles costs 2000 of the 2499 gold. The run lets the shop redraw its gold text.
        Assert.Equal((499, 1, "499"), (Pref("gold"), Pref("allRifles"), Text("goldText")));
        // Rifles 0 to 6 make up the whole list, and each loses its first child once owned.
        Assert.All(Enumerable.Range(0, 7), i => Assert.False(Host.Find("rifle" + i).transform.GetChild(0).gameObject.activeSelf));
        Assert.Equal((false, true), (Host.Find("BuyAllRifles").activeSelf, Host.Find("ownedAllRifles").activeSelf));
    }

    [Fact]
    public void LotterySpinsLandsPaysAndStartsTheCountdown()
    {
        Open("lottery");
        // A fixed seed makes both spins land the same way on every run.
        Random.InitState(7);
        for (int spin = 0; spin < 2; spin++)
        {
            int[] before = { Pref("cash"), Pref("gold"), Pref("energy") };
            Tap(spin == 0 ? "SpinButton" : "BuySpinButton");
            Assert.Equal((false, true), (Interactable("SpinButton"), Interactable("BuySpinButton")));
            Assert.False(Active("rewardPanel"));
            // A 13-second run lets the wheel stop and the reward panel open.
            Host.Do("run 13");
            Assert.True(Active("rewardPanel"));
            // The integer cast floors the angle to its 45-degree sector.
            var (key, amount) = Sectors[(int)(Host.Find("wheel").transform.eulerAngles.z / 45)];
            // The second spin is bought. Adding 5 gold back per bought spin leaves only the prize
            // in the difference.
            int[] paid = { Pref("cash") - before[0], Pref("gold") - before[1] + 5 * spin, Pref("energy") - before[2] };
            Assert.Equal(new[] { "cash", "gold", "energy" }.Select(k => k == key ? amount : 0), paid);
            Assert.Equal(key == "cash" ? amount + " $" : amount.ToString(), Text("rewardText"));
            Assert.True(Active("rewardTimer"));
            // The saved countdown has already run down a little during the 13 seconds, so a small
            // range is allowed.
            Assert.InRange(Pref("reward"), 585, 588);
            Tap("close");
            Assert.False(Active("rewardPanel"));
        }
        Tap("back");
        Host.Do("run 0.1");
        // With the countdown running, the menu hides the lottery notification.
        Assert.False(Active("lotteryNotification"));
    }

    [Fact]
    public void EachSectorPaysItsPrizeAndTheCountdownIsLongerFromLevelFive()
    {
        Open("lottery");
        lottery wheel = Host.Find<lottery>("Lottery");
        for (int i = 0; i < 8; i++)
        {
            int before = Pref(Sectors[i].key);
            // An angle 30 degrees into sector i keeps it off the borders. For example, i = 2 gives
            // 120 degrees, index 2, and 5 energy. Calling check pays without spinning.
            Host.Find("wheel").transform.eulerAngles = new Vector3(0, 0, 45 * i + 30);
            wheel.check();
            Assert.Equal(before + Sectors[i].amount, Pref(Sectors[i].key));
            // Sector objects are numbered from 1, so index i matches sector i+1.
            Assert.Equal(Host.Find("sector" + (i + 1)).transform.GetChild(0).GetComponent<Image>().sprite, Host.Find<Image>("rewardImage").sprite);
        }
        PlayerPrefs.SetInt("levels", 5);
        Tap("SpinButton");
        // From level five the countdown is saved as 899 right after the tap, without any run.
        Assert.Equal(899, Pref("reward"));
    }

    [Fact]
    public void TheSavedScoreGoesToTheBoardWhichIsDrawnUntilBack()
    {
        Open();
        PlayerPrefs.SetInt("Completedscore", 4200);
        Host.Do("type nameInput MenuTester");
        Tap("save");
        Host.Do("run 0.1");
        // Saving sends the stored score under the typed name, and the board lists it as name then
        // score.
        Assert.Contains("MenuTester 4200", Host.Do("gui").Split('\n'));
        Assert.True(Active("bgload"));
        Tap("backBoard");
        Host.Do("run 0.1");
        // Back clears everything the board drew and hides its background.
        Assert.Equal(("", false), (Host.Do("gui"), Active("bgload")));
        Host.Do("type nameInput |"); // a board line with no name field is skipped
        Tap("save");
        Host.Do("run 0.1");
        Assert.Contains("MenuTester 4200", Host.Do("gui").Split('\n'));
        // No error is logged during the whole test, including the save with the odd name.
        Assert.Empty(Engine.Errors);
    }
}
