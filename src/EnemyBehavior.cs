/*
 * Controls a ground soldier that stays in its animator state until the shared static
 * IsPlayerFiring flag alerts it. On alert it either runs a cover-and-shoot loop (state 1) or
 * switches to another named spline path (state 2). FixedUpdate does the aiming and shooting: once
 * alerted and while the player is firing, the soldier turns toward the player. When PlayAnim has
 * opened the firing gate, it also ray-casts and applies sniper or rifle damage divided by
 * Level_Selection.currentDifficulty. Update mirrors Health into a floating bar, and reaching zero
 * marks the soldier dead, which ends the cover coroutines; a killing hit on the player schedules
 * LevelFail five seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SWS;
using UnityEngine.UI;

public class EnemyBehavior : MonoBehaviour {

    Animator anim;
    Rigidbody rigid;
    [SerializeField]
    GameObject Player;
    GameObject VPlayer;
    public bool IsAleradyAlerted;
    /// <summary>
    /// Static, so one flag is shared by every soldier: setting it alerts all of them on their next
    /// fixed step, and they turn and shoot only while it stays true.
    /// </summary>
    public static bool IsPlayerFiring = false;
    /// <summary>
    /// Set by PlayAnim and cleared by StopAnim; it gates the raycast in FixedUpdate.
    /// </summary>
    public bool isFiringAtTheMoment;

    /// <summary>
    /// Set in Update once Health reaches zero; the cover loops test it before each cycle.
    /// </summary>
    bool isDead;

    /// <summary>
    /// Copied into the Animator's State integer in Start; onAlert acts on the values 1 and 2 only.
    /// </summary>
    public int EnemyState;

    public GameObject EnemyWayPointWaves;
    /// <summary>
    /// Two spline path names; onAlert swaps between index 0 and 1, so at least two entries are
    /// needed.
    /// </summary>
    public string[] PathName;

    public GameObject muzzleFlash;
    public Transform BulletSpawnPoint;

    public Rigidbody Bullet;
    public Rigidbody[] BulletChoice;

    public Weapon weapons;
    /// <summary>
    /// Only Sniper and Rifle have shooting branches in FixedUpdate; a Pistol soldier casts rays but
    /// deals no damage.
    /// </summary>
    public enum Weapon
    {
        Rifle,
        Sniper,
        Pistol
    }
    [HideInInspector]
    public Image EnemyHealthBar;
    public float Health = 100;
    [HideInInspector]
    public GameObject EnemyFloatingHealth;
    [HideInInspector]
    public GameObject healthCanvas;

    Vector3 randomFire;

    public Material[] bulletsMaterial;
    public Texture[] bodyMaterial;
    public Texture[] legsMaterial;
    public Texture tex;

    private void OnEnable()
    {
    }
    // Use this for initialization
    void Start () {

        anim = GetComponent<Animator>();
        rigid = GetComponent<Rigidbody>();
        Player = GameObject.FindGameObjectWithTag("Player");
        VPlayer = GameObject.FindGameObjectWithTag("VehiclePlayer");

        anim.SetInteger("State", EnemyState);
        isDead = false;

        IsAleradyAlerted = false;
        // Int bounds exclude 4, so the index is 0 to 3 and BulletChoice needs at least four
        // prefabs.
        Bullet = BulletChoice[Random.Range(0,4)];
        healthCanvas = GetComponentInChildren<Canvas>().transform.GetChild(0).gameObject;
        EnemyHealthBar = GetComponentInChildren<Canvas>().gameObject.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>();
        EnemyFloatingHealth = GetComponentInChildren<Canvas>().gameObject.transform.GetChild(0).GetChild(1).gameObject;


    }
	
	// Update is called once per frame
	void Update () {
		// Once health drops to zero the soldier is frozen, loses its collider and the cover
		// loops end on their next check.
		if(Health <= 0)
        {
            Health = 0;
            isDead = true;
            GetComponent<CapsuleCollider>().enabled = false;
            rigid.constraints = RigidbodyConstraints.FreezeAll;
        }
        else
        randomFire = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));


        // Lerp with t of 1 sets the fill to Health / 100 at once, and F0 rounds the text to whole
        // points.
        if (EnemyHealthBar.fillAmount != Health/100)
        {
            EnemyHealthBar.fillAmount = Mathf.Lerp(EnemyHealthBar.fillAmount, Health/100,1);
            if (Health >= 0)
                EnemyFloatingHealth.GetComponent<Text>().text = Health.ToString("F0");
            else
                EnemyFloatingHealth.GetComponent<Text>().text = Health.ToString("F0");

        }
    }

    private void FixedUpdate()
    {
        // Built from world z values only, so the laser's first point follows the player's depth
        // and ignores x and y.
        muzzleFlash.transform.GetChild(1).GetComponent<LineRenderer>().SetPosition(0, new Vector3(0, 0, muzzleFlash.transform.position.z - (Player.transform.position.z - 2)));

        Vector3 direction;
        // On foot the laser aims 1.5 units up the player, while in vehicle mode it aims at the
        // pivot; this direction only orients the laser child.
        if (Level_Selection.currentMode == 1)
        {
            direction = (Player.transform.position + new Vector3(0, 1.5f, 0)) - BulletSpawnPoint.position;

        }
        else
            direction = Player.transform.position - BulletSpawnPoint.position;

        muzzleFlash.transform.GetChild(1).rotation = Quaternion.LookRotation(direction);

        // Alerting happens once: the first fixed step with IsPlayerFiring true calls onAlert and
        // latches IsAleradyAlerted, even when the animator state matched neither branch.
        if (!IsAleradyAlerted)
        {
            if (EnemyBehavior.IsPlayerFiring)
            {
                onAlert();
                IsAleradyAlerted = true;
            }
        }
        else
        {
            if (IsPlayerFiring)
            {

                // In FixedUpdate Time.deltaTime is the fixed step; with 0.02 s, t becomes 1 and
                // Slerp turns fully toward the target each step.
                if (Level_Selection.currentMode == 1)
                {
                    Quaternion rotation = Quaternion.LookRotation(Player.transform.position - transform.position);
                    transform.rotation = Quaternion.Slerp(rigid.rotation, rotation, Time.deltaTime * 50);
                }
                else
                {
                    Quaternion rotation = Quaternion.LookRotation(VPlayer.transform.position - transform.position);
                    transform.rotation = Quaternion.Slerp(rigid.rotation, rotation, Time.deltaTime * 50);
                }


                if (isFiringAtTheMoment)
                {
                    // Aims at Player, the object tagged Player found in Start, in either mode,
                    // lifted 1 to 1.5 units.
                    Vector3 directionWithHeight = (Player.transform.position + new Vector3(0, Random.Range(1f,  1.5f), 0)) - BulletSpawnPoint.position;

                    RaycastHit hit;

                    // Range is 100 units; the tag of the hit transform picks on-foot, vehicle or
                    // loose-block handling.
                    if (Physics.Raycast(BulletSpawnPoint.position, (directionWithHeight + randomFire), out hit, 100))
                    {
                        if (hit.transform.tag == "Player")
                        {
                            // The sniper deals damage without spawning a bullet.
                            if (weapons == Weapon.Sniper)
                            {

                                if (hit.collider.tag == "Player")
                                {
                                    if (Player.GetComponent<PlayerMovement>().PlayerHealth > 0)
                                    {
                                        Camera.main.GetComponentInParent<ShakeCamera>().positionShakeSpeed = .5f;

                                        GamePlayScript.Instance.HUD[0].transform.GetChild(1).GetComponent<Animator>().SetTrigger("BloodSplatter");
                                        // Damage falls with difficulty: 5 to 10 at difficulty 1,
                                        // 2.5 to 5 at difficulty 2.
                                        float damage = Random.Range(5f / Level_Selection.currentDifficulty, 10f / Level_Selection.currentDifficulty);
                                        Player.GetComponent<PlayerMovement>().PlayerHealth -= damage;
                                        if (Player.GetComponent<PlayerMovement>().PlayerHealth <= 0)
                                        {
                                            Player.GetComponent<InputManager>().mouse2 = 0;
                                            Player.GetComponent<InputManager>().mouse1 = 0;
                                            print("dead");
                                            Player.GetComponent<IkHandler>().enabled = false;
                                            Player.GetComponent<Animator>().SetTrigger("DeadS");
                                            // LevelFail runs five seconds later through Invoke by
                                            // method name.
                                            Invoke("LevelFail", 5f);
                                        }
                                    }
                                }

                            }
                            else if (weapons == Weapon.Rifle)
                            {

                                print(hit.collider.name);
                                // This bullet is only visual, flying toward the hit point at 100
                                // units per second while damage is applied directly below.
                                Rigidbody bullet = Instantiate(Bullet, BulletSpawnPoint.transform.position, BulletSpawnPoint.transform.rotation);
                                bullet.velocity = (hit.point - BulletSpawnPoint.transform.position).normalized * 100;
                                bullet.rotation = Quaternion.LookRotation(bullet.velocity);

                                if (hit.collider.tag == "Player")
                                {
                                    if (Player.GetComponent<PlayerMovement>().PlayerHealth > 0)
                                    {
                                        Camera.main.GetComponentInParent<ShakeCamera>().positionShakeSpeed = .5f;

                                        GameObject.Find("Canvas").transform.GetChild(0).GetChild(1).GetComponent<Animator>().SetTrigger("BloodSplatter");

                                        // 1 to 2 at difficulty 1, 0.5 to 1 at difficulty 2.
                                        float damage = Random.Range(1f / Level_Selection.currentDifficulty, 2f / Level_Selection.currentDifficulty);
                                        Player.GetComponent<PlayerMovement>().PlayerHealth -= damage;

                                        if (Player.GetComponent<PlayerMovement>().PlayerHealth <= 0)
                                        {
                                            Player.GetComponent<InputManager>().mouse2 = 0;
                                            Player.GetComponent<InputManager>().mouse1 = 0;
                                            print("dead");
                                            Player.GetComponent<IkHandler>().enabled = false;
                                            Player.GetComponent<Animator>().SetTrigger("DeadR");
                                            Invoke("LevelFail", 5f);
                                        }
                                    }
                                }

                            }
                        }
                        else if (hit.transform.tag == "VehiclePlayer")
                        {
                            if (weapons == Weapon.Sniper)
                            {

                                if (hit.collider.tag == "VehiclePlayer")
                                {
                                    if (VPlayer.GetComponent<VehiclePlayer>().PlayerHealth > 0)
                                    {

                                        GameObject.Find("Canvas").transform.GetChild(1).GetChild(1).GetComponent<Animator>().SetTrigger("BloodSplatter");
                                        float damage = Random.Range(5f / Level_Selection.currentDifficulty, 10f / Level_Selection.currentDifficulty);
                                        // The shield skips the damage, but the death check below
                                        // still runs on the current health.
                                        if (!MiniGun.isShieldAnim)
                                            VPlayer.GetComponent<VehiclePlayer>().PlayerHealth -= damage;


                                        if (VPlayer.GetComponent<VehiclePlayer>().PlayerHealth <= 0)
                                        {
                                            print("dead");
                                            Invoke("LevelFail", 5f);
                                        }
                                    }
                                }

                            }
                            else if (weapons == Weapon.Rifle)
                            {

                                Rigidbody bullet = Instantiate(Bullet, BulletSpawnPoint.transform.position, BulletSpawnPoint.transform.rotation);
                                bullet.velocity = (hit.point - BulletSpawnPoint.transform.position).normalized * 100;
                                bullet.rotation = Quaternion.LookRotation(bullet.velocity);

                                if (hit.collider.tag == "VehiclePlayer")
                                {
                                    if (VPlayer.GetComponent<VehiclePlayer>().PlayerHealth > 0)
                                    {

                                        GameObject.Find("Canvas").transform.GetChild(1).GetChild(1).GetComponent<Animator>().SetTrigger("BloodSplatter");

                                        // The lightest hit here: 0.05 to 0.5 at difficulty 1.
                                        float damage = Random.Range(0.05f / Level_Selection.currentDifficulty, 0.5f / Level_Selection.currentDifficulty);

                                        if (!MiniGun.isShieldAnim)
                                            VPlayer.GetComponent<VehiclePlayer>().PlayerHealth -= damage;

                                        if (VPlayer.GetComponent<VehiclePlayer>().PlayerHealth <= 0)
                                        {
                                            print("dead");
                                            Invoke("LevelFail", 5f);
                                        }
                                    }
                                }
                            }
                        }
                        else if (hit.transform.tag == "block")
                        {
                            // A loose block struck by a ray is unfrozen, then knocked by an
                            // impulse of 2 along the soldier's right plus 1.3 upward.
                            hit.transform.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
                            hit.transform.GetComponent<Rigidbody>().AddForce((transform.right.normalized * 2 + Vector3.up * 1.3f), ForceMode.Impulse);
                        }
                    }
                }
            }
        }
        // Runs every fixed step in mode 1, alerted or not. Shake set by hits decays toward 0.1:
        // with t of 5 times a 0.02 s step, each step removes a tenth of the gap, so 0.5 becomes
        // 0.46.
        if (Level_Selection.currentMode == 1)
        { 

            if (Camera.main.GetComponentInParent<ShakeCamera>() != null)
            {
                Camera.main.GetComponentInParent<ShakeCamera>().positionShakeSpeed = Mathf.Lerp(Camera.main.GetComponentInParent<ShakeCamera>().positionShakeSpeed, .1f, Time.deltaTime * 5);
            }
            else
            {
                // Reached only when no ShakeCamera is found, and it then expects a
                // ShakeCameraForVehicle above the main camera.
                Camera.main.GetComponentInParent<ShakeCameraForVehicle>().positionShakeSpeed = Mathf.Lerp(Camera.main.GetComponentInParent<ShakeCameraForVehicle>().positionShakeSpeed, .1f, Time.deltaTime * 5);
            }
        }
    }

    public void onAlert()
    {
        // State 1: start running and loop between cover and shooting until death.
        if(anim.GetInteger("State") == 1)
        {
           
            anim.SetTrigger("StartRunning");
            StartCoroutine(ForWalkState());
        }

        else if(anim.GetInteger("State") == 2)
        {
            anim.SetTrigger("StartRunning");
            // The current path's name picks the other one: on PathName[0] the soldier moves to
            // PathName[1], on any other path back to PathName[0], at speed 3 without looping.
            string name = GetComponent<splineMove>().pathContainer.name;
            GetComponent<splineMove>().moveToPath = true;

            if (name == PathName[0])
            {
                GetComponent<splineMove>().speed = 3;
                GetComponent<splineMove>().loopType = splineMove.LoopType.none;
                // The target path is looked up by name in WaypointManager.Paths.
                GetComponent<splineMove>().SetPath(WaypointManager.Paths[PathName[1]]);
            }
            else
            {
                GetComponent<splineMove>().speed = 3;
                GetComponent<splineMove>().loopType = splineMove.LoopType.none;
                GetComponent<splineMove>().SetPath(WaypointManager.Paths[PathName[0]]);
            }
        }
    }

    /// <summary>
    /// Arriving at a hide point starts the shorter cover cycle in place of any cover loop already
    /// running.
    /// </summary>
    void OnTriggerEnter(Collider obj)
    {
        if (obj.tag == "HidePoint")
        {
            StopAllCoroutines();
            StartCoroutine(ForRunningState());
        }
    }

    IEnumerator ForWalkState()
    {
        // Checked once per cycle, so a soldier that dies mid-wait keeps its last Cover and
        // IsShooting values.
        while(!isDead)
        {
            // Walk cycle: 4 to 8 seconds in cover, then 0.5 to 2 seconds shooting.
            float random = Random.Range(4f, 8f);
            anim.SetBool("Cover", true);
            anim.SetBool("IsShooting", false);
            yield return new WaitForSeconds(random);
            anim.SetBool("Cover", false);
            anim.SetBool("IsShooting", true);
            random = Random.Range(.5f, 2);
            yield return new WaitForSeconds(random);

        }
    }

    IEnumerator ForRunningState()
    {
        while (!isDead)
        {
            // Shorter cover than ForWalkState: 2 to 5 seconds hidden, then 1 to 2 seconds
            // shooting.
            float random = Random.Range(2f, 5f);
            anim.SetBool("Cover", true);
            anim.SetBool("IsShooting", false);
            yield return new WaitForSeconds(random);
            anim.SetBool("Cover", false);
            anim.SetBool("IsShooting", true);
            random = Random.Range(1f, 2f);
            yield return new WaitForSeconds(random);
        }
    }

    /// <summary>
    /// Starts the muzzle animation and opens the firing gate read by FixedUpdate.
    /// </summary>
    public void PlayAnim()
    {
        muzzleFlash.GetComponent<Animator>().SetBool("isMuzzle", true);
        isFiringAtTheMoment = true;
    }

    /// <summary>
    /// Closes the gate, so FixedUpdate stops ray-casting until PlayAnim runs again.
    /// </summary>
    public void StopAnim()
    {
        isFiringAtTheMoment = false;
        muzzleFlash.GetComponent<Animator>().SetBool("isMuzzle", false);
       
    }

    void closeLaser()
    {
        // Hides the laser object, the same muzzle child that FixedUpdate repositions.
        muzzleFlash.transform.GetChild(1).gameObject.SetActive(false);
    }
    public void GenerateEnemies()
    {
        // A new wave is requested only while the remaining-enemy counter is positive and no object
        // tagged EnemyBody is left in the scene.
        if (GamePlayScript.EnemiesRemainig > 0)
            if (GameObject.FindGameObjectWithTag("EnemyBody") == null)
            {
                GameObject.FindGameObjectWithTag("scripts").GetComponent<GamePlayScript>().InstantiateEnemies();
            }
    }

    void LevelFail()
    {
        // Called by name through Invoke five seconds after a hit leaves the player at zero health
        // or below.
        GamePlayScript.Instance.Levelfail();
    }

    public void Sounds(string gunName)
    {
        // Only the "sniper" name does anything, and the blood splatter plays only while the
        // player's health is above 5.
        if(gunName == "sniper")
        {
            // The sniper audio object is found by its scene name on every call.
            GameObject.Find("Audio Source Sniper").GetComponent<AudioSource>().Play();

            if(Level_Selection.currentMode == 1)
            {
                if (GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>().PlayerHealth > 5)
                {
                    GameObject.Find("Canvas").transform.GetChild(0).GetChild(1).GetComponent<Animator>().SetTrigger("BloodSplatter");
                }
            }
            else
            {
                if (GameObject.FindGameObjectWithTag("VehiclePlayer").GetComponent<VehiclePlayer>().PlayerHealth > 5)
                {
                    GameObject.Find("Canvas").transform.GetChild(1).GetChild(1).GetComponent<Animator>().SetTrigger("BloodSplatter");
                }

            }


        }
    }

    public void WeaponSoundOff()
    {

    }

    /// <summary>
    /// Plays this soldier's own AudioSource.
    /// </summary>
    public void DieSound()
    {
        GetComponent<AudioSource>().Play();
    }
}
