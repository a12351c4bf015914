/*
 * Drives a flying enemy that shuttles between two waypoints, keeps turning to face the player, and
 * during alternating firing windows ray-casts at the player to deal damage directly while spawning
 * a bullet that only shows the shot. Start resolves the target by game mode: the object tagged
 * Player when Level_Selection.currentMode is 1, VehiclePlayer otherwise. It also finds the two
 * waypoints and the health UI under the child Canvas. Reaching a waypoint in OnTriggerEnter swaps
 * the target waypoint and restarts ShootingRandomization, which flips isAtPos on and off. Update
 * moves and aims every frame, but fires only while isAtPos is true, and mirrors the public Health
 * into the bar and floating number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DroneSys : MonoBehaviour {


    [SerializeField] GameObject Player;
    public Transform BulletSpawnPoint;
    /// <summary>
    /// Rebuilt on every firing frame and added to the ray origin, so some rays miss the player and
    /// no shot is spawned for them.
    /// </summary>
    Vector3 randomFire;

    Rigidbody rigid;
    

    /// <summary>
    /// Overwritten in Start by the first two objects tagged DroneWaypoint, so inspector values here
    /// do not survive.
    /// </summary>
    [SerializeField] Transform waypoint1;
    [SerializeField] Transform waypoint2;


    public Rigidbody bullets;
    public Material[] bulletsMaterial;
    Material bulletMaterial;


    /// <summary>
    /// Target of MoveTowards in Update; OnTriggerEnter flips it between waypoint1 and waypoint2.
    /// </summary>
    [SerializeField] Transform currentWaypoint;
    /// <summary>
    /// Gate for firing in Update, toggled by ShootingRandomization; until the first waypoint
    /// trigger it keeps its serialized value.
    /// </summary>
    [SerializeField] bool isAtPos;

    public GameObject Explosive;
    public GameObject MuzzleFlash;

    [HideInInspector]
    public Image EnemyHealthBar;
    /// <summary>
    /// Percentage scale: Update divides by 100 for the bar fill, so 100 is a full bar.
    /// </summary>
    public float Health = 100;
    [HideInInspector]
    public GameObject EnemyFloatingHealth;
    [HideInInspector]
    public GameObject healthCanvas;

    // Use this for initialization
    void Start () {

		// Mode 1 is the on-foot player and any other mode is the vehicle; Update branches on the
		// same test when shooting.
		if (Level_Selection.currentMode == 1)
        {
            Player = GameObject.FindGameObjectWithTag("Player");
        }
        else
            Player = GameObject.FindGameObjectWithTag("VehiclePlayer");

        rigid = GetComponent<Rigidbody>();
        GameObject[] points;
        // At least two objects must carry this tag for the indexing below; any beyond the first
        // two are ignored.
        points = GameObject.FindGameObjectsWithTag("DroneWaypoint");
        waypoint1 = points[0].transform;
        waypoint2 = points[1].transform;

        currentWaypoint = waypoint1.transform;

        // Random.Range with int bounds excludes the maximum, so this picks index 0 to 3 and
        // bulletsMaterial needs at least four entries. Each drone keeps its own pick for its bullets.
        bulletMaterial = bulletsMaterial[Random.Range(0,4)];
        // The child Canvas must hold a panel at child 0 whose first branch leads three levels down
        // to the fill Image and whose second child carries the Text for the number.
        healthCanvas = GetComponentInChildren<Canvas>().transform.GetChild(0).gameObject;
        EnemyHealthBar = GetComponentInChildren<Canvas>().gameObject.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>();
        EnemyFloatingHealth = GetComponentInChildren<Canvas>().gameObject.transform.GetChild(0).GetChild(1).gameObject;
    }

    // Update is called once per frame
    void Update () {

        if (Health < 0)
        {
            Health = 0;
            GetComponent<BoxCollider>().enabled = false;
        }
        // Lerp with t of 1 returns the target, so the fill jumps straight to Health / 100, for
        // example 0.45 at Health 45; F0 rounds the text, so 44.6 shows as 45.
        if (EnemyHealthBar.fillAmount != Health / 100)
        {
            EnemyHealthBar.fillAmount = Mathf.Lerp(EnemyHealthBar.fillAmount, Health / 100, 1);
            if (Health >= 0)
                EnemyFloatingHealth.GetComponent<Text>().text = Health.ToString("F0");
            else
                EnemyFloatingHealth.GetComponent<Text>().text = Health.ToString("F0");

        }

        // Moves at 2 units per second toward the current waypoint; arrival is detected by the
        // trigger, not here.
        transform.position = Vector3.MoveTowards(transform.position, currentWaypoint.transform.position, Time.deltaTime * 2);

        Quaternion rotation = Quaternion.LookRotation(Player.transform.position - transform.position);
        // Slerp clamps t at 1, so at 50 frames per second or fewer the drone snaps to face the
        // player, while at 60 it covers about 83% of the turn each frame.
        transform.rotation = Quaternion.Slerp(rigid.rotation, rotation, Time.deltaTime * 50);


        // Outside a firing window the drone still moves and turns but never shoots.
        if (!isAtPos)
            return;

        // Offsets the ray origin by up to one unit along each axis, either way.
        randomFire = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));

        RaycastHit hit;

        // Aimed from the unshifted spawn point at 1 to 1.5 units above the player's pivot; only
        // the ray origin gets the random offset.
        Vector3 direction = (Player.transform.position + new Vector3(0,Random.Range(1f,1.5f),0)) - BulletSpawnPoint.position;

        if (Level_Selection.currentMode == 1)
        {
            // One shot attempt per frame while firing, reaching up to 100 units; nothing happens
            // unless the first thing hit is tagged as the player.
            if (Physics.Raycast(BulletSpawnPoint.position + randomFire, direction, out hit, 100))
            {
                
                Debug.DrawLine(BulletSpawnPoint.position, BulletSpawnPoint.position + direction);
                if (hit.transform.tag == "Player")
                {
                    if (hit.transform.GetComponent<PlayerMovement>().PlayerHealth > 0)
                    {
                        // This bullet only shows the shot, flying at 100 units per second toward
                        // the hit point, while the damage below is applied directly.
                        Rigidbody bullet = Instantiate(bullets, BulletSpawnPoint.transform.position, BulletSpawnPoint.transform.rotation);
                        bullet.GetComponent<LineRenderer>().material = bulletMaterial;
                        bullet.velocity = (hit.point - BulletSpawnPoint.transform.position).normalized * 100;
                        bullet.rotation = Quaternion.LookRotation(bullet.velocity);


                        MuzzleFlash.GetComponent<ParticleSystem>().Emit(1000);

                        if (hit.collider.tag == "Player")
                        {
                            if (Player.GetComponent<PlayerMovement>().PlayerHealth > 0)
                            {
                                if (Camera.main.GetComponentInParent<ShakeCamera>() != null)
                                {
                                    Camera.main.GetComponentInParent<ShakeCamera>().positionShakeSpeed = .5f;
                                }
                                GameObject.Find("Canvas").transform.GetChild(0).GetChild(1).GetComponent<Animator>().SetTrigger("BloodSplatter");
                                // 1 to 2 damage per hit on foot, not scaled by difficulty.
                                float damage = Random.Range(1f, 2f);
                                Player.GetComponent<PlayerMovement>().PlayerHealth -= damage;
                                // At zero or below, mouse inputs are cleared, IK is switched off
                                // and the death trigger fires, so the player stops aiming and
                                // falls.
                                if (Player.GetComponent<PlayerMovement>().PlayerHealth <= 0)
                                {
                                    Player.GetComponent<InputManager>().mouse2 = 0;
                                    Player.GetComponent<InputManager>().mouse1 = 0;
                                    Player.GetComponent<IkHandler>().enabled = false;
                                    Player.GetComponent<Animator>().SetTrigger("DeadS");
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            if (Physics.Raycast(BulletSpawnPoint.position + randomFire, direction, out hit, 100))
            {

                Debug.DrawLine(BulletSpawnPoint.position, BulletSpawnPoint.position + direction);

                if (hit.transform.tag == "VehiclePlayer")
                {
                    if (hit.transform.GetComponent<VehiclePlayer>().PlayerHealth > 0)
                    {
                        
                        Rigidbody bullet = Instantiate(bullets, BulletSpawnPoint.transform.position, BulletSpawnPoint.transform.rotation);
                        bullet.GetComponent<LineRenderer>().material = bulletMaterial;
                        bullet.velocity = (hit.point - BulletSpawnPoint.transform.position).normalized * 100;
                        bullet.rotation = Quaternion.LookRotation(bullet.velocity);

                        MuzzleFlash.GetComponent<ParticleSystem>().Emit(1000);

                        if (hit.collider.tag == "VehiclePlayer")
                        {
                            if (Player.GetComponent<VehiclePlayer>().PlayerHealth > 0)
                            {
                                // There is no null check here, so in vehicle mode a
                                // ShakeCameraForVehicle must sit on or above the main camera.
                                Camera.main.GetComponentInParent<ShakeCameraForVehicle>().positionShakeSpeed = .5f;

                                GameObject.Find("Canvas").transform.GetChild(1).GetChild(1).GetComponent<Animator>().SetTrigger("BloodSplatter");

                                // Between 0.25 and 0.75 per hit, skipped while
                                // MiniGun.isShieldAnim is true; this branch does no death
                                // handling.
                                float damage = Random.Range(0.25f, 0.75f);
                                if (!MiniGun.isShieldAnim)
                                    Player.GetComponent<VehiclePlayer>().PlayerHealth -= damage;
                            }
                        }
                    }
                }
            }

        }
    }

    /// <summary>
    /// Each arrival at a waypoint starts the burst cycle afresh, in place of the one already running.
    /// </summary>
    void OnTriggerEnter(Collider _object)
    {
        if (_object.tag == "DroneWaypoint")
        {
            StopAllCoroutines();
            StartCoroutine(ShootingRandomization());

            // Any waypoint-tagged trigger other than waypoint1 sends the drone back to waypoint1.
            if (_object.transform == waypoint1)
            {
                currentWaypoint = waypoint2;
            }
            else
                currentWaypoint = waypoint1;
        }
    }

    IEnumerator ShootingRandomization()
    {
        while (true)
        {
            // The int overload excludes 5, so wait is 2, 3 or 4 seconds. It is used for both the
            // firing and the quiet phase, giving a 4, 6 or 8 second cycle.
            float wait = Random.Range(2, 5);
            isAtPos = true;
            yield return new WaitForSeconds(wait);
            isAtPos = false;
            yield return new WaitForSeconds(wait);
        }
    }
}
