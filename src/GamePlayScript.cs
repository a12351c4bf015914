/*
 * Runs one gameplay scene from the static choices in Level_Selection. OnEnable turns on the player
 * rig for the mode and the level's child under the level, enemy and waypoint containers; Start
 * then sets the skybox, weapons, star flags and time scale. Update keeps a run timer and spawns an
 * enemy on the level's path whenever no EnemyBody-tagged object is left and the remaining count is
 * above zero. LevelPause, Levelfail and LevelComplete hide both HUD roots and set timeScale to 0;
 * LevelResume and Buttons set it back to 1. Stars, cash, gold, unlocked levels and sensitivity
 * persist in PlayerPrefs.
 */
using SWS;
using UnityEngine;

using DG;
using DG.Tweening;

using UnityEngine.UI;


public class GamePlayScript : MonoBehaviour {

    public GameObject[] players;
    public GameObject l_Fail_cam;

    public Material[] skyboxes;

    [HideInInspector]
    public int Difficulty;

    [Header("LevelSettings")]
    public GameObject LevelsToEnable;

    [Header("Enemy")]
    public static int EnemiesRemainig;

    [Header("Enemy Objects")]
    public GameObject EnemiesToEnable;
    public GameObject Enemies;
    public GameObject instantiatePoint;
    public GameObject WayPoints;

    [Header("Enemy Vehicles")]
    public GameObject VehicleEnemies;
    public GameObject VehicleEnemyinstantiatePoint;
    public GameObject VehicleEnemiesGotoPoints;

    [Header("Enemy Drone")]
    public GameObject Drone;
    public GameObject DroneEnemyinstantiatePoint;

    /// <summary>
    /// Zero-based mode index: mode 1 gives 0 and mode 2 gives 1. It picks the player rig in
    /// OnEnable and the HUD that LevelResume shows again.
    /// </summary>
    int index;
	/// <summary>
	/// Recounted every frame in Update from objects tagged EnemyBody.
	/// </summary>
	public static int currentEnemies;

    public GameObject[] playerWeapons;
    public GameObject[] HUD;

    public GameObject LevelPausePanel;
    public GameObject LevelFailPanel;
    public GameObject LevelCompletePanel;

    public Slider sensitvitySlider;
    /// <summary>
    /// The two objects whose FreeCameraLook is disabled on pause, fail and complete, and which
    /// receive the slider's sensitivity.
    /// </summary>
    public GameObject[] sensitvity;

    float GameStartTimer;
    float timeS;
    int minutes;
    int seconds;
    public Text GameTimerText;

    /// <summary>
    /// Each star flag is 0 or 1, and LevelComplete sums them into 0 to 3 stars.
    /// </summary>
    public static int starBodyShot;
    public static int starHeadShot;
    public static int starTimeShot;

    // stars image 
    public GameObject[] stars;

    // compete panel 
    public Text cashText;
    public Text GoldText;

    private static GamePlayScript instance;

    public static GamePlayScript Instance {
        get {
            // Looked up on first use and then cached; FindObjectOfType returns null when no active
            // GamePlayScript exists, so the getter can return null.
            if (instance == null) {
                instance = FindObjectOfType<GamePlayScript>();
            }
            return instance;
        }
    }


    void OnEnable () {

        // currentMode must be at least 1 and within the players and HUD arrays.
        index = Level_Selection.currentMode - 1;
        
        EnemiesRemainig = Level_Selection.CurrentEnemies;
        starBodyShot = 1;
        
        players[index].SetActive(true);
        

        // Level containers hold one child per level in order, so level 3 turns on child index 2 in
        // each of them.
        LevelsToEnable.transform.GetChild(Level_Selection.currentLevel - 1).gameObject.SetActive(true);
        EnemiesToEnable.transform.GetChild(Level_Selection.currentLevel - 1).gameObject.SetActive(true);
        WayPoints.transform.GetChild(Level_Selection.currentLevel - 1).gameObject.SetActive(true);

        // Starts from the saved value, or 0.5 if none; sensitvityHandle pushes it to both cameras
        // and saves it again.
        sensitvitySlider.value = PlayerPrefs.GetFloat("sensitvity", 0.5f);
        sensitvityHandle();


        // MainMenu.isSound is a static set on the menu screen, so the gameplay scene mutes the
        // global listener to match it.
        if (MainMenu.isSound) {
            AudioListener.pause = false;
        }
        else {
            AudioListener.pause = true;
        }

        EnemyBehavior.IsPlayerFiring = false;

    }


    void Start () {

        Time.timeScale = 1.0f;

        // fixedDeltaTime is scaled with timeScale; at scale 1 the physics step is 0.02 s.
        Time.fixedDeltaTime = Time.timeScale * 0.02f;

        if (BackGroundMusic.Instance != null) {
            Destroy(BackGroundMusic.Instance.gameObject);
        }

        starBodyShot = 1;

        if (Level_Selection.currentMode == 1) {
            starHeadShot = 0;
        }
        else {
            starHeadShot = 1;
        }

        starTimeShot = 0;
        EnemiesRemainig = Level_Selection.CurrentEnemies;



        // Skybox 1 uses skyboxes[0], 2 uses skyboxes[1], and any other value, including 0, uses
        // skyboxes[2].
        if (Level_Selection.currentSkybox == 1) {
            RenderSettings.skybox = skyboxes[0];
        }
        else if (Level_Selection.currentSkybox == 2) {
            RenderSettings.skybox = skyboxes[1];
        }
        else {
            RenderSettings.skybox = skyboxes[2];
        }

        if (Level_Selection.currentMode == 1) {
            // In mode 1 the four weapon holders alternate: holders 0 and 2 show the saved rifle
            // child, holders 1 and 3 the saved sniper child, child 0 if nothing is saved.
            for (int i = 0; i < 4; i++) {

                if (i % 2 == 0) {
                    playerWeapons[i].transform.GetChild(PlayerPrefs.GetInt("rifle")).gameObject.SetActive(true);
                }
                else {
                    playerWeapons[i].transform.GetChild(PlayerPrefs.GetInt("sniper")).gameObject.SetActive(true);
                }
            }
        }
        else {
            // Other modes start frozen; time runs only once something sets timeScale again, such
            // as LevelResume.
            Time.timeScale = 0;
        }

        InstantiateEnemyVehicles();

    }
    /// <summary>
    /// This and the next two handlers only open fixed store pages.
    /// </summary>
    public void trickyurl () {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.gameone&hl=en");
    }

    public void chainurl () {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.gametwo&hl=en");
    }


    public void santaurl () {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.gamethree&hl=en");
    }

    void Update () {

        // Scaled deltaTime stops while timeScale is 0, so paused time is not counted. At 125.7 s,
        // minutes is 2 and seconds 5, shown as 02:05, and timeS is 125.
        GameStartTimer += Time.deltaTime;
        minutes = Mathf.FloorToInt(GameStartTimer / 60f);
        seconds = Mathf.FloorToInt(GameStartTimer - minutes * 60);
        GameTimerText.text = string.Format("{0:00}:{1:00}", minutes, seconds);

        timeS = (minutes * 60) + (seconds);

        currentEnemies = GameObject.FindGameObjectsWithTag("EnemyBody").Length;

        // A new enemy is spawned only when the field is empty and the quota is still positive.
        if (currentEnemies <= 0 && EnemiesRemainig > 0) {
            InstantiateEnemies();
        }

        // Only mode 2 completes here, once the quota is spent and the field is empty; in other
        // modes LevelComplete must be reached another way, such as InvokeComplete.
        if (Level_Selection.currentMode == 2 && EnemiesRemainig <= 0 && currentEnemies <= 0) {
            LevelComplete();
        }

    }

    /// <summary>
    /// Camera look is switched off so input cannot turn the view behind the pause panel; both HUD
    /// roots are hidden before the ads pause hook runs and time stops.
    /// </summary>
    public void LevelPause () {

        sensitvity[0].GetComponent<FreeCameraLook>().enabled = false;
        sensitvity[1].GetComponent<FreeCameraLook>().enabled = false;

        HUD[0].SetActive(false);
        HUD[1].SetActive(false);
        
        LevelPausePanel.SetActive(true);
        AdsManager.Instance.PAUSE_UNITY_HEYZAPP_APPLOVIN_ADMOB_STARTAPP();

        Time.timeScale = 0;
    }

    public void LevelResume () {

        Time.timeScale = 1;
        // Only the current mode's HUD comes back, even though pausing hid both.
        HUD[index].SetActive(true);

        LevelPausePanel.SetActive(false);

        sensitvity[0].GetComponent<FreeCameraLook>().enabled = true;
        sensitvity[1].GetComponent<FreeCameraLook>().enabled = true;

    }

    public void Levelfail () {

        // The panel check makes repeated calls, such as several delayed InvokeFail calls, do the
        // work only once.
        if (!LevelFailPanel.activeSelf) {

            sensitvity[0].GetComponent<FreeCameraLook>().enabled = false;
            sensitvity[1].GetComponent<FreeCameraLook>().enabled = false;

            HUD[0].SetActive(false);
            HUD[1].SetActive(false);

            LevelFailPanel.SetActive(true);
            AdsManager.Instance.Fail_HEYZAPP_ADDMOB_Unity_APPLOVIN_STARTAPP();

            Time.timeScale = 0;

        }
    }

    public void LevelfailCam () {

    }

    public void LevelComplete () {

        if (!LevelCompletePanel.activeSelf) {


            sensitvity[0].GetComponent<FreeCameraLook>().enabled = false;
            sensitvity[1].GetComponent<FreeCameraLook>().enabled = false;


            // Both values are in seconds: finishing at 95 s with a limit of 120 earns the time
            // star.
            if (GameStartTimer <= Level_Selection.currentTime) {
                starTimeShot = 1;
            }

            // "levels" keeps the highest completed level number: finishing level 4 when it holds 3
            // saves 4 and sets Completedscore to 5, while replaying an older level changes
            // neither.
            if (Level_Selection.currentLevel > PlayerPrefs.GetInt("levels")) {
                PlayerPrefs.SetInt("levels", Level_Selection.currentLevel);

                PlayerPrefs.SetInt("Completedscore", PlayerPrefs.GetInt("levels") + 1);

            }

            // Cash is stars × 200, so 3 stars show 600; gold is 2 for 1 star, 5 for 2, and 7 for
            // any other total.
            int TotalStars = starBodyShot + starHeadShot + starTimeShot;
            cashText.text = ((TotalStars) * 200).ToString();
            int gold;
            if (TotalStars == 1) {
                gold = 2;
            }
            else if (TotalStars == 2) {
                gold = 5;
            }
            else {
                gold = 7;
            }
            GoldText.text = gold.ToString();
            // Rewards are paid only when this run beats the saved count for the zero-based level
            // key; a first clear with 2 stars pays 400 cash and 5 gold, and a later 2-star replay
            // pays nothing. This must run before the best count is saved below.
            if (PlayerPrefs.GetInt("star" + (Level_Selection.currentLevel - 1)) < TotalStars) {
                PlayerPrefs.SetInt("cash", PlayerPrefs.GetInt("cash") + ((TotalStars) * 200));
                PlayerPrefs.SetInt("gold", PlayerPrefs.GetInt("gold") + (gold));
            }

            // Star images are switched on cumulatively, from the first up to the total.
            if (TotalStars == 1) {
                stars[0].SetActive(true);
            }
            else if (TotalStars == 2) {
                stars[0].SetActive(true);
                stars[1].SetActive(true);
            }
            else if (TotalStars == 3) {
                stars[0].SetActive(true);
                stars[1].SetActive(true);
                stars[2].SetActive(true);
            }

            // The saved count keeps the best run, so a replay with fewer stars leaves it.
            PlayerPrefs.SetInt("star" + (Level_Selection.currentLevel - 1), Mathf.Max(PlayerPrefs.GetInt("star" + (Level_Selection.currentLevel - 1)), TotalStars));

            HUD[0].SetActive(false);
            HUD[1].SetActive(false);
            
            LevelCompletePanel.SetActive(true);
            AdsManager.Instance.Complete_Unity_ADDMOB_APPLOVIN_STARTAPP();

            Time.timeScale = 0;

        }
    }

    /// <summary>
    /// Spawns one enemy at the first child of the level's spawn container, gives it the names of
    /// the level's first two waypoint children, and sets splineMove to follow the second child's
    /// PathManager. IsPlayerFiring is then set, which Humanscare reads.
    /// </summary>
    public void InstantiateEnemies () {

        int num = UnityEngine.Random.Range(0, 2);
        print(num);

        GameObject clone = Instantiate(Enemies, instantiatePoint.transform.GetChild(Level_Selection.currentLevel - 1).GetChild(0).position, Quaternion.identity);
        clone.GetComponent<EnemyBehavior>().PathName[0] = WayPoints.transform.GetChild(Level_Selection.currentLevel - 1).GetChild(0).name;
        clone.GetComponent<EnemyBehavior>().PathName[1] = WayPoints.transform.GetChild(Level_Selection.currentLevel - 1).GetChild(1).name;

        clone.GetComponent<splineMove>().pathContainer = WayPoints.transform.GetChild(Level_Selection.currentLevel - 1).GetChild(1).GetComponent<PathManager>();

        EnemyBehavior.IsPlayerFiring = true;

    }

    public void InstantiateEnemyVehicles () {

        VehicleEnemies.transform.GetChild(Level_Selection.currentLevel - 1).gameObject.SetActive(true);

    }

    public void InstantiateEnemyDrones () {

        // Copies the Drone object at its own current position.
        Instantiate(Drone, Drone.transform.position, Quaternion.identity);

    }

    public void InvokeFail () {
        // Invoke uses scaled time, so this fires two game seconds later and not while timeScale is
        // 0.
        Invoke("Levelfail", 2);
    }

    public void InvokeComplete () {
        Invoke("LevelComplete", 2);
    }

    /// <summary>
    /// Called from OnEnable and from the slider; both cameras always get the same value.
    /// </summary>
    public void sensitvityHandle () {

        sensitvity[0].GetComponent<FreeCameraLook>().sensitvity = sensitvitySlider.value;
        sensitvity[1].GetComponent<FreeCameraLook>().sensitvity = sensitvitySlider.value;

        PlayerPrefs.SetFloat("sensitvity", sensitvitySlider.value);

    }

    /// <summary>
    /// timeScale is reset before loading because it carries over between scenes. "restart" and
    /// "next" both load the build index two below the current scene, and "home" loads index 0.
    /// </summary>
    public void Buttons (string btnName) {

        if (btnName == "restart") {
            Time.timeScale = 1;
            Application.LoadLevel(Application.loadedLevel - 2);
        }

        else if (btnName == "next") {
            Time.timeScale = 1;
            Application.LoadLevel(Application.loadedLevel - 2);
        }

        else if (btnName == "home") {
            Time.timeScale = 1;
            Application.LoadLevel(0);
        }

    }

    public void vHud () {
        instance.HUD[1].SetActive(true);
    }

}
