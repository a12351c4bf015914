/*
 * Level select screen whose static fields carry the chosen level, mode, skybox, enemy count, time
 * limit and vehicle and drone options into the gameplay scene, where GamePlayScript and
 * InvokeEnemies read them. UI events call the setters, and LevelSelection stores the level and
 * loads the next build index. Start unlocks buttons from the saved "levels" value across two
 * panels of ten and fills in star icons from the saved counts for each level. Any button left
 * locked has its first four children hidden and its lock child shown.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

using UnityEngine.EventSystems;
using UnityEngine.Serialization;

public class Level_Selection : MonoBehaviour {

    /// <summary>
    /// These statics keep the last value set until the app closes; the values given here apply only
    /// if no setter has run yet.
    /// </summary>
    public static  int currentLevel = 9;
    public static int currentMode = 2;
    public static float currentDifficulty = 1;
	public static int currentSkybox = 1;
    public static int CurrentEnemies = 20;
    /// <summary>
    /// Seconds, compared with the gameplay timer to award the time star.
    /// </summary>
    public static float currentTime = 1;

    public static bool isEnemyVehicle = false;
    public static int currentEnemyVehicles = 1;


    public static bool isEnemyDrone = false;
    public static int currentEnemyDroness = 1;

    public GameObject[] LevelsPanels;
    int levelPanelCounter;

    [SerializeField] private GameObject SelectedButton;


   


    public Sprite[] LevelStarSprite;

    private void Awake () {
    }
    

    // Use this for initialization
    void Start () {

        // Button i is level i + 1 and shares the "star" + i key with GamePlayScript. With "levels"
        // at 3, buttons 0 to 3 unlock, so the level after the highest cleared one is playable; the
        // cap stops at 20 buttons.
        for (int i = 0; i <= PlayerPrefs.GetInt("levels") && i < 20; i++) {

            // Indices 0 to 9 are on the first panel and 10 to 19 on the second at i - 10, so i =
            // 12 is child 2 of the second panel.
            if (i < 10) {

                LevelsPanels[0].transform.GetChild(i).GetComponent<Button>().interactable = true;

                print(i + " : " + PlayerPrefs.GetInt("star" + i));

                // Children 1 to 3 are the star images; each turns to LevelStarSprite[1] once the
                // saved count reaches 1, 2 or 3.
                if (PlayerPrefs.GetInt("star" + i) >= 1) {
                    LevelsPanels[0].transform.GetChild(i).GetChild(1).GetComponent<Image>().sprite = LevelStarSprite[1];
                }

                if (PlayerPrefs.GetInt("star" + i) >= 2) {
                    LevelsPanels[0].transform.GetChild(i).GetChild(2).GetComponent<Image>().sprite = LevelStarSprite[1];
                }

                if (PlayerPrefs.GetInt("star" + i) >= 3) {
                    LevelsPanels[0].transform.GetChild(i).GetChild(3).GetComponent<Image>().sprite = LevelStarSprite[1];
                }

            }
            else {

                LevelsPanels[1].transform.GetChild(i - 10).GetComponent<Button>().interactable = true;
                
                print(i + " : " + PlayerPrefs.GetInt("star" + i));

                if (PlayerPrefs.GetInt("star" + i) >= 1) {
                    LevelsPanels[1].transform.GetChild(i - 10).GetChild(1).GetComponent<Image>().sprite = LevelStarSprite[1];
                }

                if (PlayerPrefs.GetInt("star" + i) >= 2) {
                    LevelsPanels[1].transform.GetChild(i - 10).GetChild(2).GetComponent<Image>().sprite = LevelStarSprite[1];
                }

                if (PlayerPrefs.GetInt("star" + i) >= 3) {
                    LevelsPanels[1].transform.GetChild(i - 10).GetChild(3).GetComponent<Image>().sprite = LevelStarSprite[1];
                }

            }
        }

        // This runs after the unlock loop, so only buttons left non-interactable in the scene and
        // not unlocked above get the lock look.
        for (int i = 0; i < 10; i++) {
            if (LevelsPanels[0].transform.GetChild(i).GetComponent<Button>().interactable == false) {
                LevelsPanels[0].transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
                LevelsPanels[0].transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
                LevelsPanels[0].transform.GetChild(i).GetChild(2).gameObject.SetActive(false);
                LevelsPanels[0].transform.GetChild(i).GetChild(3).gameObject.SetActive(false);

                LevelsPanels[0].transform.GetChild(i).GetChild(4).gameObject.SetActive(true);
            }
        }

        for (int i = 0; i < 10; i++) {
            if (LevelsPanels[1].transform.GetChild(i).GetComponent<Button>().interactable == false) {
                LevelsPanels[1].transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
                LevelsPanels[1].transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
                LevelsPanels[1].transform.GetChild(i).GetChild(2).gameObject.SetActive(false);
                LevelsPanels[1].transform.GetChild(i).GetChild(3).gameObject.SetActive(false);

                LevelsPanels[1].transform.GetChild(i).GetChild(4).gameObject.SetActive(true);
            }
        }
    }

    // Update is called once per frame

    void Update () {


    }

    public void LevelSelection (int levelNum) {
        currentLevel = levelNum;

        // levelNum must be 1 or more, because gameplay uses currentLevel - 1 as a child index.
        Application.LoadLevelAsync (Application.loadedLevel+1);
    }

    public void ModeSelection (int Mode) {
        currentMode = Mode;
    }

	public void SkyboxSelection (int skybox)
	{
		currentSkybox = skybox;
	}

    public void CurrentDifficlulty (float difficultyLevel) {
        currentDifficulty = difficultyLevel;
    }

    public void totalNumberOfEnemies (int TotalEnemies) {
        CurrentEnemies = TotalEnemies;
    }

    public void EnemyVehicle (bool IsVehicleEnemies) {
        isEnemyVehicle = IsVehicleEnemies;
    }

    public void DroneVehicle (bool IsDroneEnemies) {
        isEnemyDrone = IsDroneEnemies;
    }

    public void SetLeveltime (float Totaltime) {
        currentTime = Totaltime;
    }

    /// <summary>
    /// "LevelNext" and "LevelPrevious" swap the two panels and disable the button that was pressed,
    /// enabling the one disabled before, so the nav button for the shown panel cannot be pressed
    /// again.
    /// </summary>
    public void Buttons (string buttonName) {

        if (buttonName == "LevelNext") {

            levelPanelCounter++;

            LevelsPanels[0].SetActive(false);
            LevelsPanels[1].SetActive(true);

            if (SelectedButton != null) {
                SelectedButton.GetComponent<Button>().interactable = true;
            }
            // currentSelectedGameObject is the UI object the click came from.
            SelectedButton = EventSystem.current.currentSelectedGameObject;
            SelectedButton.GetComponent<Button>().interactable = false;

        }


        else if (buttonName == "LevelPrevious") {

            levelPanelCounter--;

            LevelsPanels[1].SetActive(false);
            LevelsPanels[0].SetActive(true);

            if (SelectedButton != null) {
                SelectedButton.GetComponent<Button>().interactable = true;
            }
            SelectedButton = EventSystem.current.currentSelectedGameObject;
            SelectedButton.GetComponent<Button>().interactable = false;

        }

        else if (buttonName == "back") {
            // "back" loads build index 1; back() does the same after calling the ads back-press
            // hook.
            Application.LoadLevel (1);
        }
    }

    public void back () {
        AdsManager.Instance.BackPressed_UNITY_HEYZAPP_APPLOVIN_ADMOB_STARTAPP();
        Application.LoadLevel(1);

    }
}
