/*
 * Drives an enemy vehicle that rolls along a spline until it enters a trigger tagged VehicleAI,
 * then alternates between firing at the player and pausing. Start caches the gun child, the
 * Player-tagged object, a bullet material and the floating health UI. FixedUpdate syncs the health
 * bar and turns the gun toward the player. While isAtPos is set, it casts a jittered ray each
 * physics step and spawns a bullet and deals damage when the ray reaches the player on foot or in
 * a vehicle. ShootingRandomization flips isAtPos on a random schedule.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VehicleAI : MonoBehaviour {

    public Transform[] wheels;

    [SerializeField]
    private GameObject _MiniGun, Player;
    public Transform BulletSpawnPoint;
    Vector3 randomFire;
    Rigidbody rigid;

    public Rigidbody bullets;
    public Material[] bulletsMaterial;
    Material bulletMaterial;

    [SerializeField] private bool isAtPos;
    public GameObject Explosive;
    public GameObject MuzzleFlash;
    public float wheelsSpeed = 1;

    [HideInInspector] public Image EnemyHealthBar;
    [HideInInspector] public GameObject EnemyFloatingHealth;
    [HideInInspector] public GameObject healthCanvas;

    public float Health = 100;
    // Use this for initialization
    void Start () {
        // The child order is fixed: index 3 must be the gun that aims at the player.
        _MiniGun = transform.GetChild(3).gameObject;
        Player = GameObject.FindGameObjectWithTag("Player");
        rigid = GetComponent<Rigidbody>();
        // Each enemy keeps its own pick for the bullets it fires; the random index is 0 to 3, so
        // bulletsMaterial needs at least four entries.
        bulletMaterial = bulletsMaterial[Random.Range(0,4)];
        // The first Canvas in the children must hold, under its first child, the bar image at
        // child 0's child 0 and the Text label at child 1.
        healthCanvas = gameObject.GetComponentInChildren<Canvas>().transform.GetChild(0).gameObject;
        EnemyHealthBar = gameObject.GetComponentInChildren<Canvas>().gameObject.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>();
        EnemyFloatingHealth = gameObject.GetComponentInChildren<Canvas>().gameObject.transform.GetChild(0).GetChild(1).gameObject;

    }

    void FixedUpdate ()
    {
        // Health below zero is clamped to zero and the BoxCollider is turned off.
        if (Health < 0f)
        {
            Health = 0f;
            GetComponent<BoxCollider>().enabled = false;
        }

        if (EnemyHealthBar.fillAmount != Health / 100f)
        {
            // With t of 1 the Lerp returns the target outright, so the bar jumps to Health/100.
            // For example, Health 35 gives a fill of 0.35 and the label "35".
            EnemyHealthBar.fillAmount = Mathf.Lerp(EnemyHealthBar.fillAmount, Health / 100f, 1f);
            if (Health >= 0f)
            {
                EnemyFloatingHealth.GetComponent<Text>().text = Health.ToString("F0");
            }
            else
            {
                EnemyFloatingHealth.GetComponent<Text>().text = Health.ToString("F0");
            }
        }

        // Aims one unit above the player's pivot. The Slerp starts from the body's rotation, and
        // at the default 0.02 step the factor is 0.02 × 50 = 1, so the gun lands exactly on
        // lookOn.
        Quaternion lookOn = Quaternion.LookRotation(Player.transform.position + new Vector3(0, 1f, 0) - _MiniGun.transform.position);
        _MiniGun.transform.rotation = Quaternion.Slerp(rigid.rotation, lookOn, Time.deltaTime * 50f);

        if (!isAtPos)
        {
            foreach (Transform part in wheels)
            {
                // Spins each wheel by wheelsSpeed degrees per step about its local X. Once the
                // trigger sets wheelsSpeed to 0, they stay still even in the pause phase.
                part.Rotate(wheelsSpeed, 0, 0);
            }
        }

        else
        {
            // Moves the ray start by up to one unit along each axis, either way.
            randomFire = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
            // The ray starts at the jittered point, so it can hit other colliders, and no shot is
            // fired then.
            Vector3 direction = Player.transform.position + new Vector3(0, Random.Range(1f, 1.5f), 0) - BulletSpawnPoint.position;

            RaycastHit hit;
            if (Physics.Raycast(BulletSpawnPoint.position + randomFire, direction, out hit, 100f))
            {
                Debug.DrawLine(BulletSpawnPoint.position, BulletSpawnPoint.position + direction);
                if (hit.transform.tag == "Player" && hit.transform.GetComponent<PlayerMovement>().PlayerHealth > 0f)
                {
                    Rigidbody rocketClone = Instantiate(bullets, BulletSpawnPoint.transform.position, BulletSpawnPoint.transform.rotation);
                    rocketClone.GetComponent<LineRenderer>().material = bulletMaterial;
                    // The bullet leaves from the spawn point, not the jittered ray start, and
                    // heads for the hit point at 100 units per second.
                    rocketClone.velocity = (hit.point-BulletSpawnPoint.transform.position).normalized * 100f;
                    rocketClone.rotation = Quaternion.LookRotation(rocketClone.velocity);
                    MuzzleFlash.GetComponent<ParticleSystem>().Emit(1000);

                    if (hit.collider.tag == "Player" && Player.GetComponent<PlayerMovement>().PlayerHealth > 0f)
                    {
                        Camera.main.GetComponentInParent<ShakeCamera>().positionShakeSpeed = 0.5f;
                        GameObject.Find("Canvas").transform.GetChild(Level_Selection.currentMode - 1).GetChild(1).GetComponent<Animator>().SetTrigger("BloodSplatter");

                        // A float from 1 to 2 per physics step.
                        float damage = Random.Range(1f, 2f);
                        Player.GetComponent<PlayerMovement>().PlayerHealth -= damage;

                        // At zero or below, the input values are zeroed, IK is switched off and
                        // the death trigger fires; the positive-health checks above stop this from
                        // running again.
                        if (Player.GetComponent<PlayerMovement>().PlayerHealth <= 0f)
                        {
                            Player.GetComponent<InputManager>().mouse2 = 0;
                            Player.GetComponent<InputManager>().mouse1 = 0;

                            print("dead");

                            Player.GetComponent<IkHandler>().enabled = false;
                            Player.GetComponent<Animator>().SetTrigger("DeadS");
                        }
                    }
                }

                else
                {
                    if (hit.transform.tag == "VehiclePlayer" && hit.transform.GetComponent<VehiclePlayer>().PlayerHealth > 0f)
                    {
                        Rigidbody rocketClone = Instantiate(bullets, BulletSpawnPoint.transform.position, BulletSpawnPoint.transform.rotation);
                        rocketClone.GetComponent<LineRenderer>().material = bulletMaterial;
                        rocketClone.velocity = (hit.point-BulletSpawnPoint.transform.position).normalized * 100f;
                        rocketClone.rotation = Quaternion.LookRotation(rocketClone.velocity);
                        MuzzleFlash.GetComponent<ParticleSystem>().Emit(1000);
                        if (hit.collider.tag == "VehiclePlayer")
                        {
                            if (hit.transform.GetComponent<VehiclePlayer>().PlayerHealth > 0f)
                            {
                                Camera.main.GetComponentInParent<ShakeCameraForVehicle>().positionShakeSpeed = 0.5f;
                                GameObject.Find("Canvas").transform.GetChild(Level_Selection.currentMode - 1).GetChild(1).GetComponent<Animator>().SetTrigger("BloodSplatter");

                                float damage = Random.Range(1f, 2f);
                                // No health is lost while MiniGun's shield flag is set, but the
                                // bullet, flash, shake and splatter still play.
                                if (MiniGun.isShieldAnim != true)
                                    hit.transform.GetComponent<VehiclePlayer>().PlayerHealth -= damage;
                            }
                        }
                    }
                } 
            }

        }
    }

    void OnTriggerEnter (Collider _object)
    {
        if (_object.tag == "VehicleAI")
        {
            isAtPos = true;
            wheelsSpeed = 0;
            GetComponent<SWS.splineMove>().Stop();
            StartCoroutine(ShootingRandomization());
        }
    }
    IEnumerator ShootingRandomization()
    {
        while (true)
        {
            // The int overload excludes the max, so wait is 2, 3 or 4. For example, wait 3 gives 8
            // seconds of firing, then 3 seconds of rest.
            float wait = Random.Range(2, 5);
            isAtPos = true;
            yield return new WaitForSeconds(wait + 5f);
            isAtPos = false;
            yield return new WaitForSeconds(wait);

        }
    }
}
