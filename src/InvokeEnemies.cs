using UnityEngine;

public class InvokeEnemies : MonoBehaviour {

    public bool isEnemyVehicle;
    public bool isEnemyDrone;
    public GameObject DronePrefab;

    /// <summary>
    /// Each enabled option fires once, 5 to 10 scaled seconds after start. The options are the
    /// level's choices, set by the level buttons.
    /// </summary>
    void Start () {

        isEnemyVehicle = Level_Selection.isEnemyVehicle;
        isEnemyDrone = Level_Selection.isEnemyDrone;

        if (isEnemyDrone) {
            EDrone();
        }
        if (isEnemyVehicle) {
            Evehicle();
        }

    }
	
	void Update () {
	}

    public void Evehicle () {
        Invoke("EV", Random.Range(5f, 10f));
    }

    public void EDrone () {
        Invoke("ED", Random.Range(5f, 10f));
    }

    void EV () {
        // Requires at least two children; the second one is the vehicle that gets activated.
        transform.GetChild(1).gameObject.SetActive(true);
    }

    void ED () {

        Instantiate(DronePrefab);

    }

  }
