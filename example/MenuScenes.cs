// The menu scenes: 0 the start, 1 the main menu, 2 level selection, 3 the mission briefing, "Shop" and
// "Lottery", each laid out with the objects its script looks up and the buttons its jobs need.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Passed to the menu's ad1 button as its argument; no other scene uses it.
    /// </summary>
    const string MoreGamesUrl = "https://play.google.com/store/apps/developer?id=Example+Games";

    /// <summary>The objects that live across scenes; then on to the main menu.</summary>
    static void BuildStart()
    {
        // Each object built here is kept through scene loads by its script's Awake, while the
        // objects of later scenes are dropped on their next load.
        Build.Obj("AdsManager").Add<AdsManager>().gameId = "1234567";
        Build.Obj("spinReward").Add<spinReward>();
        GameObject music = Build.Obj("BackGroundMusic");
        // The AudioSource is added before BackGroundMusic because that script's Awake plays the
        // AudioSource it finds on the same object.
        music.Add<AudioSource>();
        music.Add<BackGroundMusic>();
        // Scene 1 is the Menu that Scenes.Register maps to BuildMenu, so the start scene hands
        // control on at once.
        Application.LoadLevel(1);
    }

    /// <summary>
    /// Builds the main menu: the shared top bar, sound, quit, lottery and ad buttons, the weapon
    /// previews and the leaderboard panel.
    /// </summary>
    static void BuildMenu()
    {
        GameObject canvas = Canvas();
        MainMenu menu = Build.Obj("MainMenu").Add<MainMenu>();
        // Method groups such as menu.cashInapp become delegates bound to this menu, so Bar's
        // buttons call the menu's own handlers.
        TopBar bar = Bar(canvas, menu.cashInapp, menu.GoldInapp, menu.EnergyInapp, menu.BackInapp, menu.energyThroughGold, menu.cashReward, menu.goldReward, menu.energyReward);
        menu.cashText = bar.cash; menu.goldText = bar.gold; menu.energyText = bar.energy;
        menu.cashInappPanel = bar.cashPanel; menu.goldInappPanel = bar.goldPanel; menu.energyInappPanel = bar.energyPanel; menu.energyWaitPanel = bar.wait;
        menu.soundImages = new[] { Build.Sprite("soundOn"), Build.Sprite("soundOff") };
        menu.soundButton = Build.Button("sound", canvas, () => menu.Buttons("sound"));
        // Each iteration of foreach gets its own name variable, so each button passes its own name
        // to menu.Buttons.
        foreach (string name in new[] { "play", "store", "back", "rateUs" }) Build.Button(name, canvas, () => menu.Buttons(name));
        menu.QuitPanel = Build.Obj("QuitPanel", canvas, false);
        Build.Button("quitYes", menu.QuitPanel, () => menu.Buttons("quitYes"));
        // quitNo goes through the same "back" job as the back button rather than a job of its own.
        Build.Button("quitNo", menu.QuitPanel, () => menu.Buttons("back"));
        // The notification is a child of the lottery button and is built inactive.
        menu.lotteryNotification = Build.Obj("lotteryNotification", Build.Button("lottery", canvas, menu.lottery).gameObject, false);
        Build.Button("ad1", canvas, () => menu.ad1(MoreGamesUrl));
        menu.weaponsButtons = new[] { Build.Image("rifleImage", canvas), Build.Image("sniperImage", canvas) };
        menu.weaponsText = new[] { Build.Text("rifleName", canvas), Build.Text("sniperName", canvas) };
        // Seven rifle and six sniper sprites, matching the seven rifles and six snipers the shop's
        // carousels build.
        menu.riflesImages = Sprites("rifle", 7);
        menu.snipersImages = Sprites("sniper", 6);
        Build.Obj("menuModel").Add<RotationMenu>();

        GameObject board = Build.Obj("LeaderBoard", canvas);
        LeaderBoardSample leaderboard = board.Add<LeaderBoardSample>();
        leaderboard.bgload = Build.Obj("bgload", board);
        leaderboard.bgloadcup = Build.Obj("bgloadcup", board);
        leaderboard.maininput = Build.Obj("nameInput", board).Add<InputField>();
        // Both URLs point at the local leaderboard server whose base URL Register stored.
        leaderboard.PRIVATEURL = leaderboard.PUBLICURL = LeaderboardUrl;
        Build.Button("save", board, leaderboard.savebtn);
        Build.Button("backBoard", board, leaderboard.backedbtn);
    }

    /// <summary>Two panels of ten level buttons; each sets its level's choices and opens the briefing.</summary>
    static void BuildLevelSelection()
    {
        GameObject canvas = Canvas();
        Level_Selection select = Build.Obj("LevelSelection").Add<Level_Selection>();
        select.LevelStarSprite = new[] { Build.Sprite("starEmpty"), Build.Sprite("starFull") };
        select.LevelsPanels = new[] { Build.Obj("levelsPanel1", canvas), Build.Obj("levelsPanel2", canvas, false) };
        // Levels 1 to 10 go on the first panel and 11 to 20 on the second, since (n - 1) / 10 is 0
        // or 1.
        for (int level = 1; level <= 20; level++)
        {
            // n is copied because a for loop's variable is shared by every closure; without the
            // copy every button would see 21.
            int n = level;
            Button button = Build.Button("level" + n, select.LevelsPanels[(n - 1) / 10], () =>
            {
                // The skybox cycles 1, 2, 3: level 1 gives 1, level 4 gives 1 again.
                select.SkyboxSelection(1 + (n - 1) % 3);
                // Integer division happens before the multiply, so difficulty rises in steps of
                // four levels: levels 1 to 4 give 1.0, 5 to 8 give 1.25, level 20 gives 2.0.
                select.CurrentDifficlulty(1 + (n - 1) / 4 * 0.25f);
                // Level 1 gets 3 enemies, level 7 gets 6, level 20 gets 13.
                select.totalNumberOfEnemies(3 + n / 2);
                // Level 1 gets 70 seconds, level 20 gets 260.
                select.SetLeveltime(60 + 10 * n);
                // Enemy vehicles come on levels 4, 8, 12, 16 and 20, drones on every third level,
                // so level 12 has both.
                select.EnemyVehicle(n % 4 == 0);
                select.DroneVehicle(n % 3 == 0);
                // Called last, after every choice for the level has been set.
                select.LevelSelection(n);
            });
            button.interactable = false;
            Build.Text("number", button.gameObject, n.ToString());
            // All three stars start with the empty sprite, LevelStarSprite[0].
            for (int star = 1; star <= 3; star++) Build.Image("star" + star, button.gameObject).sprite = select.LevelStarSprite[0];
            Build.Image("lock", button.gameObject, false);
        }
        Build.Button("LevelNext", canvas, () => select.Buttons("LevelNext"));
        Button previous = Build.Button("LevelPrevious", canvas, () => select.Buttons("LevelPrevious"));
        // The first panel is the one shown at start, so there is nothing before it to go to.
        previous.interactable = false;
        // The previous button is handed to the script under the name SelectedButton.
        select.Serialized("SelectedButton", previous.gameObject);
        Build.Button("modeFoot", canvas, () => select.ModeSelection(1));
        Build.Button("modeVehicle", canvas, () => select.ModeSelection(2));
        Build.Button("back", canvas, select.back);
    }

    static void BuildMission()
    {
        GameObject canvas = Canvas();
        GameObject go = Build.Obj("Mission", canvas);
        missionStatus mission = go.Add<missionStatus>();
        // The Mission object gets an animator with a briefing state and a start state.
        Build.Animator(go, Build.State("briefing"), Build.State("start", "start"));
        TopBar bar = Bar(canvas, mission.cashInapp, mission.GoldInapp, mission.EnergyInapp, mission.BackInapp, mission.energyThroughGold, mission.cashReward, mission.goldReward, mission.energyReward);
        mission.cashText = bar.cash; mission.goldText = bar.gold; mission.energyText = bar.energy;
        mission.cashInappPanel = bar.cashPanel; mission.goldInappPanel = bar.goldPanel; mission.energyInappPanel = bar.energyPanel; mission.energyWaitPanel = bar.wait;
        mission.crntTime = Build.Text("time", canvas);
        mission.LoadingPanel = Build.Obj("LoadingPanel", canvas, false);
        mission.keepGoingPanel = Build.Obj("keepGoingPanel", canvas, false);
        Build.Button("start", canvas, mission.CheckEnergy);
        Build.Button("play", canvas, mission.Play);
        Build.Button("store", canvas, mission.GotoStore);
        Build.Button("back", canvas, mission.back);
    }

    /// <summary>
    /// Builds the shop: tab and panel buttons, a not-enough-coins popup, the two weapon carousels,
    /// power bars and the elite package panel.
    /// </summary>
    static void BuildShop()
    {
        GameObject canvas = Canvas();
        Store store = Build.Obj("Store").Add<Store>();
        TopBar bar = Bar(canvas, store.cashInapp, store.GoldInapp, store.EnergyInapp, store.BackInapp, store.energyThroughGold, store.cashReward, store.goldReward, store.energyReward);
        store.cashText = bar.cash; store.GoldText = bar.gold; store.energyText = bar.energy;
        store.cashInappPanel = bar.cashPanel; store.goldInappPanel = bar.goldPanel; store.energyInappPanel = bar.energyPanel; store.energyWaitPanel = bar.wait;
        store.SniperPanel = Build.Obj("SniperPanel", canvas, false);
        store.RiflesPanel = Build.Obj("RiflesPanel", canvas);
        store.OtherPanel = Build.Obj("OtherPanel", canvas, false);
        // No other items are built, so this list is empty.
        store.OthersObjs = new GameObject[0];
        Build.Button("sniperPanel", canvas, () => store.Shop("siperPanel"));
        Build.Button("riflePanel", canvas, () => store.Shop("riflePanel"));
        Build.Button("otherPanel", canvas, () => store.Shop("otherPanel"));
        store.NotEnoughCoinsPanel = Build.Obj("NotEnoughCoinsPanel", canvas);
        // The popup object is active from the start; its animator begins in the hidden state.
        Build.Animator(store.NotEnoughCoinsPanel, Build.State("hidden"), Build.State("notEnough", "notEnough", 2));
        Build.Button("close", store.NotEnoughCoinsPanel, () => store.Shop("close"));
        Build.Text("warning", store.NotEnoughCoinsPanel, "Not enough coins").gameObject.SetActive(false);

        // The arrays are sized here and filled in place by Carousel, one object per gun.
        store.SnipersObjs = new GameObject[6];
        store.RiflesObjs = new GameObject[7];
        // Only the rifle carousel starts active, matching RiflesPanel being the panel shown first.
        store.SniperElementsToEnable = Carousel("sniper", canvas, false, store.SniperBuy, store.SniperEquip, store.SnipersObjs);
        store.rifleElementsToEnable = Carousel("rifle", canvas, true, store.RifleBuy, store.RiflesEquip, store.RiflesObjs);
        store.PowerText = new Text[4];
        store.PowerImage = new Image[4];
        // Builds power1 to power4 and powerBar1 to powerBar4, paired by index.
        for (int i = 0; i < 4; i++) { store.PowerText[i] = Build.Text("power" + (i + 1), canvas); store.PowerImage[i] = Build.Image("powerBar" + (i + 1), canvas); }
        store.OwnedImage = Build.Image("owned", canvas);
        // Each tab button keeps its own tab string, since foreach gives a fresh variable per pass.
        foreach (string tab in new[] { "snipers", "rifles", "elitePackage" }) Build.Button(tab, canvas, () => store.ChangePanel(tab));

        GameObject elite = store.elitePackagePanel = Build.Obj("elitePackagePanel", canvas, false);
        store.goldButtonForEllitePackage = new[] { Build.Button("BuyAllRifles", elite, store.BuyAllRifles).gameObject, Build.Button("BuyAllSniper", elite, store.BuyAllSniper).gameObject };
        // The owned markers have no action and start inactive, the counterparts of the two buy
        // buttons above.
        store.OwnedgoldButtonForEllitePackage = new[] { Build.Button("ownedAllRifles", elite, null, false).gameObject, Build.Button("ownedAllSnipers", elite, null, false).gameObject };
        Build.Button("closeInapp", elite, store.BackInapp);
        Build.Button("back", canvas, store.back);
    }

    /// <summary>
    /// Builds the lottery: an eight-sector wheel, the top bar, spin buttons, a reward timer and a
    /// reward panel.
    /// </summary>
    static void BuildLottery()
    {
        GameObject canvas = Canvas();
        GameObject go = Build.Obj("Lottery", canvas);
        GameObject wheel = Build.Obj("wheel", go);
        lottery spin = go.Add<lottery>();
        // Sector i + 1 shows prizes[i]: sector1 a cash prize, sector8 a gold prize; cash and gold
        // each fill three sectors and energy two.
        string[] prizes = { "cash", "gold", "energy", "cash", "gold", "cash", "energy", "gold" };
        for (int i = 0; i < 8; i++)
        {
            GameObject sector = Build.Obj("sector" + (i + 1), wheel);
            Build.Animator(sector, Build.State("idle"), Build.State("prize", "prize", 1));
            Build.Image(prizes[i] + "Prize", sector);
        }
        TopBar bar = Bar(canvas, spin.cashInapp, spin.GoldInapp, spin.EnergyInapp, spin.BackInapp, spin.energyThroughGold, spin.cashReward, spin.goldReward, spin.energyReward);
        spin.CashText = bar.cash; spin.GoldText = bar.gold; spin.EnergyText = bar.energy;
        spin.cashInappPanel = bar.cashPanel; spin.goldInappPanel = bar.goldPanel; spin.energyInappPanel = bar.energyPanel; spin.energyWaitPanel = bar.wait;
        spin.SpinButton = Build.Button("SpinButton", canvas, spin.Lottery);
        // BuySpin is always called with the same fixed argument.
        spin.BuySpinButton = Build.Button("BuySpinButton", canvas, () => spin.BuySpin(5));
        spin.rewardGameObject = Build.Obj("rewardTimer", canvas, false);
        spin.rewardSlider = Build.Image("rewardFill", spin.rewardGameObject);
        spin.rewardTimeText = Build.Text("rewardTime", spin.rewardGameObject);
        spin.rewardPanel = Build.Obj("rewardPanel", canvas, false);
        spin.GiveRewardImage = Build.Image("rewardImage", spin.rewardPanel);
        spin.GiveRewardText = Build.Text("rewardText", spin.rewardPanel);
        Build.Button("close", spin.rewardPanel, spin.close);
        Build.Button("back", canvas, spin.back);
    }

    /// <summary>
    /// Each scene gets its own root Canvas object, and its UI is built under it.
    /// </summary>
    static GameObject Canvas()
    {
        GameObject canvas = Build.Obj("Canvas");
        canvas.Add<Canvas>();
        return canvas;
    }

    /// <summary>
    /// Names run from name + 0 upward: Sprites("sniper", 6) loads sniper0 to sniper5.
    /// </summary>
    static Sprite[] Sprites(string name, int count)
    {
        var sprites = new Sprite[count];
        for (int i = 0; i < count; i++) sprites[i] = Build.Sprite(name + i);
        return sprites;
    }

    /// <summary>A weapon carousel (SliderMenu) of guns, each with its buy (child 0) and equip (child 1, label child 0) buttons, and its arrows.</summary>
    static GameObject[] Carousel(string kind, GameObject canvas, bool active, UnityAction<string> buy, UnityAction<string> equip, GameObject[] guns)
    {
        // The guns are children of the slider, so they are exactly the items SliderMenu steps
        // through; the arrows sit on the canvas and are not counted.
        GameObject slider = Build.Obj(kind + "Slider", canvas, active);
        SliderMenu menu = slider.Add<SliderMenu>();
        for (int i = 0; i < guns.Length; i++)
        {
            // The closures capture this per-pass string rather than the shared i, so gun 3 passes
            // "_3" to buy and equip.
            string name = "_" + i;
            guns[i] = Build.Obj(kind + i, slider);
            Build.Button("buy", guns[i], () => buy(name));
            Build.Text("label", Build.Button("equip", guns[i], () => equip(name)).gameObject, "Equip");
        }
        // The arrows share the slider's active flag, and the three objects are returned together
        // for the store to switch as one group.
        return new[] { slider, Build.Button("next", canvas, menu.Next, active).gameObject, Build.Button("previous", canvas, menu.Previous, active).gameObject };
    }

    /// <summary>A menu scene's balances, its cash, gold and energy top-up panels and its energy countdown.</summary>
    class TopBar { public Text cash, gold, energy; public GameObject cashPanel, goldPanel, energyPanel, wait; }

    /// <summary>
    /// Builds the top bar shared by the menu, mission, shop and lottery scenes; each caller copies
    /// the returned texts and panels into its own script.
    /// </summary>
    static TopBar Bar(GameObject canvas, UnityAction cashInapp, UnityAction goldInapp, UnityAction energyInapp, UnityAction close,
        UnityAction<int> energyThroughGold, UnityAction cashReward, UnityAction goldReward, UnityAction energyReward)
    {
        var bar = new TopBar { cash = Build.Text("cashText", canvas), gold = Build.Text("goldText", canvas), energy = Build.Text("energyText", canvas) };
        Build.Button("cash", canvas, cashInapp);
        Build.Button("gold", canvas, goldInapp);
        Build.Button("energy", canvas, energyInapp);
        bar.cashPanel = Build.Obj("cashInappPanel", canvas, false);
        bar.goldPanel = Build.Obj("goldInappPanel", canvas, false);
        bar.energyPanel = Build.Obj("energyInappPanel", canvas, false);
        Build.Button("cashReward", bar.cashPanel, cashReward);
        Build.Button("goldReward", bar.goldPanel, goldReward);
        Build.Button("energyReward", bar.energyPanel, energyReward);
        // Energy for gold always passes the same fixed argument.
        Build.Button("energyForGold", bar.energyPanel, () => energyThroughGold(5));
        // Every top-up panel gets a closeInapp button wired to the same close action.
        foreach (GameObject panel in new[] { bar.cashPanel, bar.goldPanel, bar.energyPanel }) Build.Button("closeInapp", panel, close);
        // The energy wait panel starts inactive; its ring and countdown text are built as
        // children, but only the panel is returned.
        bar.wait = Build.Obj("energyWaitPanel", canvas, false);
        Build.Image("ring", bar.wait);
        Build.Text("energyTime", bar.wait);
        return bar;
    }
}
