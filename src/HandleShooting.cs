/*
 * Handles the player's rifle and sniper fire, ammo display, aim feedback and a slow-motion
 * finishing shot. Awake derives damage divisors from PlayerPrefs values keyed by weapon and resets
 * the slow-motion flags. Update writes the ammo count and, while isSlowMoTrue is set and
 * EndSlowMobullet is not, holds time nearly frozen. FixedUpdate raycasts toward the StatesManager
 * look point to colour the crosshair and show target health, then applies the timer and ammo rules
 * for selectedGun. Each shot goes through RaycastShoot, which applies damage by tag or, on an
 * enemy hit while at most one enemy remains, starts the lastBullet sequence that ends in
 * levelComplete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HandleShooting : MonoBehaviour
{
	StatesManager states;

	// Specify the weapon type
	public Animator weaponAnim;

	/// <summary>
	/// While shoot is held, timer counts down by Time.deltaTime. A shot is attempted only at zero
	/// or below, and then timer resets to fireRate. Releasing sets it to -1, so the next press
	/// fires on the first physics step.
	/// </summary>
	public float fireRate;
	float timer;

	public Transform bulletSpawnPoint;
	public GameObject[] smokePArticle;
	public GameObject[] muzzle;
	public GameObject casingPrefab;
	public Transform caseSpawn;

	public Rigidbody bullet;
	public Rigidbody bulletS;
	public float muzzleVelocity;
	/// <summary>
	/// Index 0 holds rifle rounds, refilled to 30, and index 1 holds sniper rounds, refilled to 1.
	/// </summary>
	public int[] curBullets;

	public GameObject bulletHole;

	/// <summary>
	/// Static, and only "rifle" and "sniper" have cases in FixedUpdate. Any other value fires
	/// nothing.
	/// </summary>
	public static string selectedGun;

	/// <summary>
	/// emptyGun makes a reload take two empty attempts: the first empty attempt only sets it, and
	/// the next one reloads.
	/// </summary>
	bool shoot, dontShoot, emptyGun;

	public GameObject CrossHair;

	float FireSlowMo;
	public static bool isSniperEmpty = false;

	/// <summary>
	/// Set in RaycastShoot when an enemy is hit while at most one remains. It routes that shot into
	/// the slow-motion path and is cleared by lastBullet.
	/// </summary>
	[SerializeField]
	bool isSlowMo = false;
	public static bool isSlowMoTrue = false;
	public static bool EndSlowMobullet = false;
	/// <summary>
	/// Once set, later shots still use ammo but cast no damage ray.
	/// </summary>
	public bool finishSlowMo = false;

	/// <summary>
	/// Holds the health canvas of the target last aimed at, so it can be hidden when the aim moves
	/// off it.
	/// </summary>
	GameObject HealthCanvasTemp;
	public Animator SpriteShot;
	public ParticleSystem flashSlowMotion;

	public Text BulletsText;



	private float sniperDifficulties;
	private float rifleDifficulties;

	void Awake()
	{
		// PlayerPrefs.GetInt returns 0 for a missing key, which keeps the plain difficulty. A
		// higher stored value gives a smaller divisor and so more damage. For example, difficulty
		// 3 with rifle level 4 gives 3 / 3 = 1, so a rifle body hit deals 5 to 15. With level 0
		// the divisor is 3 and the hit deals about 1.67 to 5. Sniper values above 5 use /5, and
		// rifle values above 6 use /15.
		sniperDifficulties = PlayerPrefs.GetInt("sniper") == 0 ? Level_Selection.currentDifficulty :
			PlayerPrefs.GetInt("sniper") == 1 ? Level_Selection.currentDifficulty / 1.5f :
			PlayerPrefs.GetInt("sniper") == 2 ? Level_Selection.currentDifficulty / 1.75f :
			PlayerPrefs.GetInt("sniper") == 3 ? Level_Selection.currentDifficulty / 3f :
			PlayerPrefs.GetInt("sniper") == 4 ? Level_Selection.currentDifficulty / 3.5f :
			PlayerPrefs.GetInt("sniper") == 5 ? Level_Selection.currentDifficulty / 4f :
			Level_Selection.currentDifficulty / 5f;
		rifleDifficulties = PlayerPrefs.GetInt("rifle") == 0 ? Level_Selection.currentDifficulty :
			PlayerPrefs.GetInt("rifle") == 1 ? Level_Selection.currentDifficulty / 1.5f :
			PlayerPrefs.GetInt("rifle") == 2 ? Level_Selection.currentDifficulty / 1.75f :

			PlayerPrefs.GetInt("rifle") == 3 ? Level_Selection.currentDifficulty / 2.25f :
			PlayerPrefs.GetInt("rifle") == 4 ? Level_Selection.currentDifficulty / 3f :
			PlayerPrefs.GetInt("rifle") == 5 ? Level_Selection.currentDifficulty / 4f :
			PlayerPrefs.GetInt("rifle") == 6 ? Level_Selection.currentDifficulty / 6f :
			Level_Selection.currentDifficulty / 15f;

		// Static fields survive scene reloads, so the shared slow-motion flags are reset whenever
		// this component wakes.
		isSlowMo = false;
		isSlowMoTrue = false;
		EndSlowMobullet = false;
		finishSlowMo = false;

	}
	// Use this for initialization
	void Start()
	{
		states = GetComponent<StatesManager>();
		// weapon type
		selectedGun = "rifle";
		// number of bullets
		curBullets[0] = 30;
		curBullets[1] = 1;
		isSniperEmpty = false;
	}

	// Update is called once per frame
	void Update()
	{
		// reflect these bullets to the gui
		if (selectedGun == "sniper")
		{
			BulletsText.text = curBullets[1].ToString();
		}
		else
			BulletsText.text = curBullets[0].ToString();
		// Each frame of slow motion sets the scale to 0.015 and then adds 0.005, leaving 0.02. A
		// scale above 1 is instead brought back to 1, and the flag is cleared.
		if (isSlowMoTrue && !EndSlowMobullet)
		{
			if (Time.timeScale > 1f)
			{
				Time.timeScale = 1f;
				isSlowMoTrue = false;

			}
			else
			{
				Time.timeScale = 0.015f;
				Time.timeScale += 0.005f;
			}
			// Ties the physics step to the time scale: 0.02 * 0.02 = 0.0004 s per step, so physics
			// keeps the same rate in real time.
			Time.fixedDeltaTime = 0.02f * Time.timeScale;
		}
	}

	void FixedUpdate()
	{
		shoot = states.shoot;

		// The aim probe reaches 500 units with no layer mask, while the damage ray in RaycastShoot
		// is limited to 100 units and states.layerMask.
		Vector3 direction = states.lookHitPosition - bulletSpawnPoint.position;
		RaycastHit hit;

		// checking if the bullet will hit this body part 
		if (Physics.Raycast(bulletSpawnPoint.position, direction, out hit, 500))

		{
			// Each targetable tag keeps its health canvas on a different component, so the
			// component is chosen by tag. The crosshair's first child needs at least five children
			// to recolour.
			if (hit.transform.tag == "EnemyBody" || hit.transform.tag == "EnemyHead" || hit.transform.tag == "drone" || hit.transform.tag == "EnemyVehicle")
			{
				// who is the enemy
				print(hit.collider.gameObject.name);
				if (hit.transform.tag == "drone")
				{
					HealthCanvasTemp = hit.transform.GetComponent<DroneSys>().healthCanvas;
				}
				else if (hit.transform.tag == "EnemyVehicle")
				{
					HealthCanvasTemp = hit.transform.GetComponent<VehicleAI>().healthCanvas;
				}
				else
				{
					HealthCanvasTemp = hit.transform.GetComponent<EnemyBehavior>().healthCanvas;
				}
				HealthCanvasTemp.SetActive(true);
				for (int i = 0; i < 5; i++)
				{
					CrossHair.transform.GetChild(0).GetChild(i).GetComponent<Image>().color = Color.red;
				}
			}
			else
			{
				if (HealthCanvasTemp != null)
				{
					HealthCanvasTemp.SetActive(false);
				}
				for (int i = 0; i < 5; i++)
				{
					CrossHair.transform.GetChild(0).GetChild(i).GetComponent<Image>().color = Color.white;
				}
			}
		}
		else
		{
			if (HealthCanvasTemp != null)
			{
				HealthCanvasTemp.SetActive(false);
			}
			for (int i = 0; i < 5; i++)
			{
				CrossHair.transform.GetChild(0).GetChild(i).GetComponent<Image>().color = Color.white;
			}
		}

		// TYPES OF THE WEAPONS
		switch (selectedGun)
		{
			case ("rifle"):
				// Rifle fire: each accepted step plays the animations and muzzle flash, ejects a
				// casing, casts the shot and spends one of the 30 rounds.
				if (shoot)
				{
					// checking that the gun is ready to fire a bullet 
					if (timer <= 0f)
					{
						if (curBullets[0] > 0)
						{
							weaponAnim.SetBool("isShooting", true);
							// spawn muzzle flashes
							GetComponent<Animator>().SetBool("isFire", true);
							muzzle[0].GetComponent<ParticleSystem>().Emit(1);

							emptyGun = false;

							// Spawn the bullet
							GameObject go = Instantiate(casingPrefab, caseSpawn.position, caseSpawn.rotation);
							Rigidbody instantiatedBullet = go.GetComponent<Rigidbody>();
							// Kicks the casing sideways and upward with an impulse of right*2 +
							// up*1.3 and spins it about its own right axis.
							instantiatedBullet.AddForce(transform.right.normalized * 2f + Vector3.up * 1.3f, ForceMode.Impulse);
							instantiatedBullet.AddRelativeTorque((go.transform.right) * 1.5f, ForceMode.Impulse);
							// firing bullets normaly (no last first)
							if (!finishSlowMo)
							{
								RaycastShoot();
							}
							curBullets[0] -= 1;
						}
						else
						{
							if (emptyGun == true)
							{
								GetComponent<Animator>().SetTrigger("Reload");
								curBullets[0] = 30;
							}
							else
								emptyGun = true;
						}
						// The timer also resets after an empty attempt, so a reload comes one
						// fireRate after the first click on an empty magazine.
						timer = fireRate;

					}
					else
					{

						// While waiting on the timer, the firing animation flag stays on, so held
						// fire keeps animating between rounds.
						GetComponent<Animator>().SetBool("isFire", true);

						timer -= Time.deltaTime;
					}
				}

				else
				{
					timer = -1;

					GetComponent<Animator>().SetBool("isFire", false);
					weaponAnim.SetBool("isShooting", false);
				}
				break;

			case ("sniper"):
				// Checked before the shoot input, so the flag is raised as soon as the single
				// round is gone, even without pressing fire.
				if (curBullets[1] <= 0)
				{
					isSniperEmpty = true;
				}
				if (shoot)
				{
					if (timer <= 0f)
					{
						if (curBullets[1] > 0)
						{
							print(curBullets[1]);
							emptyGun = false;

							// firing bullets normaly (no last first)
							if (!finishSlowMo)
							{
								RaycastShoot();
							}
							curBullets[1]--;
							GetComponent<InputManager>().mouse1 = 0;


						}
						else
						{
							if (emptyGun == true)
							{
								// A sniper reload also resets CrosshairManager to index 0 and
								// reruns its Start.
								CrosshairManager.instace.index = 0;
								CrosshairManager.instace.Start();
								GetComponent<Animator>().SetTrigger("Reload");
								curBullets[1] = 1;
							}
							else
								emptyGun = true;
						}
						timer = fireRate;
					}
					else
					{
						timer -= Time.deltaTime;
					}
				}
				else
					timer = -1;
				break;
		}
	}

	/// <summary>
	/// Casts one round along the aim line after setting the camera shake speed. A miss does nothing
	/// more. A hit either starts the final slow-motion shot or spawns impact effects and applies
	/// damage chosen by tag.
	/// </summary>
	void RaycastShoot()
	{
		Camera.main.GetComponentInParent<ShakeCamera>().positionShakeSpeed = 0.5f;
		Vector3 direction = states.lookHitPosition - bulletSpawnPoint.position;
		RaycastHit hit;
		if (Physics.Raycast(bulletSpawnPoint.position, direction, out hit, 100, states.layerMask))
		{
			if (hit.collider.tag == "EnemyHead" || hit.collider.tag == "EnemyBody")
			{
				// EnemiesRemainig at 1 or below makes this hit the last enemy's, which switches
				// the shot into slow motion.
				if (GamePlayScript.EnemiesRemainig <= 1)
				{

					isSlowMo = true;
				}
			}
			if (isSlowMo)
			{
				// Turns off camera look on both sensitivity objects, so the view holds still
				// during the final shot.
				GamePlayScript.Instance.sensitvity[0].GetComponent<FreeCameraLook>().enabled = false;
				GamePlayScript.Instance.sensitvity[1].GetComponent<FreeCameraLook>().enabled = false;
				finishSlowMo = true;
				if (hit.collider.tag == "EnemyHead")
				{
					StartCoroutine(lastBullet(hit.collider.gameObject, "EnemyHead"));
				}
				else
				{
					StartCoroutine(lastBullet(hit.collider.gameObject, "EnemyBody"));
				}
				// Invoke delays count scaled time. Once Update drops the scale to 0.02, the 0.25 s
				// stop takes on the order of 12.5 real seconds.
				Invoke("destroySlowMotion", 0.05f);
				flashSlowMotion.gameObject.SetActive(true);
				isSlowMoTrue = true;
				// The visible bullet flies at half muzzle velocity, and the kill itself is settled
				// in lastBullet.
				Rigidbody instantiatedBullet = Instantiate(bulletS, bulletSpawnPoint.transform.position, bulletSpawnPoint.transform.rotation);
				instantiatedBullet.velocity = (hit.point - bulletSpawnPoint.transform.position).normalized * muzzleVelocity / 2;
				instantiatedBullet.rotation = Quaternion.LookRotation(instantiatedBullet.velocity);
				Invoke("stopSlowMotion", 0.25f);
			}

			else
			{

				//spawnBullets
				if (selectedGun == "rifle")
				{
					// Only rifle shots spawn a projectile on this path. Sniper hits are applied by
					// the ray alone.
					Rigidbody instantiatedBullet = Instantiate(bullet, bulletSpawnPoint.transform.position, bulletSpawnPoint.transform.rotation);
					instantiatedBullet.velocity = (hit.point - bulletSpawnPoint.transform.position).normalized * muzzleVelocity;
					instantiatedBullet.rotation = Quaternion.LookRotation(instantiatedBullet.velocity);
				}
				if (hit.transform.tag == "obstacle")
				{
					Instantiate(smokePArticle[0], hit.point, Quaternion.identity);
					// Hitting an existing decal named BulletHoleTexture grows it by 0.0005 on each
					// axis instead of stacking a new one. New decals point their up axis along the
					// surface normal.
					if (hit.transform.name == "BulletHoleTexture")
					{
						hit.transform.localScale += new Vector3(0.0005f, 0.0005f, 0.0005f);
					}
					else
					{
						Instantiate(bulletHole, hit.point, Quaternion.FromToRotation(Vector3.up, hit.normal));
					}
				}
				else if (hit.transform.tag == "Container")
				{
					Instantiate(smokePArticle[2], hit.point, Quaternion.identity);
				}
				else if (hit.transform.tag == "block")
				{
					GameObject go = Instantiate(smokePArticle[0], hit.point, Quaternion.identity);
					// A block is unfrozen and knocked away with the same impulse and spin used for
					// casings.
					hit.transform.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
					hit.transform.GetComponent<Rigidbody>().AddForce(transform.right.normalized * 2 + Vector3.up * 1.3f, ForceMode.Impulse);
					hit.transform.GetComponent<Rigidbody>().AddRelativeTorque((go.transform.right) * 1.5f, ForceMode.Impulse);
				}



				// enemy body shot
				if (hit.collider.tag == "EnemyBody" && hit.transform.GetComponent<EnemyBehavior>().Health > 0)
				{
					GamePlayScript.starBodyShot = 1;
					Instantiate(smokePArticle[1], hit.point, Quaternion.identity);
					hit.transform.GetComponent<EnemyBehavior>().healthCanvas.transform.GetChild(1).GetComponent<Animator>().SetTrigger("ShowHealth");
					CrossHair.transform.GetChild(2).GetComponent<Animator>().SetTrigger("isShooting");
					// sniper
					if (selectedGun == "sniper")
					{
						hit.transform.GetComponent<EnemyBehavior>().Health -= UnityEngine.Random.Range(50 / sniperDifficulties, 75 / sniperDifficulties);
					}

					// rifle
					else
						hit.transform.GetComponent<EnemyBehavior>().Health -= UnityEngine.Random.Range(5 / rifleDifficulties, 15 / rifleDifficulties);

					// enemy died
					if (hit.transform.GetComponent<EnemyBehavior>().Health <= 0)
					{
						// A kill turns off both colliders so later rays pass through, lowers the
						// remaining count and removes the body after 5.5 s. Enemies with
						// EnemyState 2 also have their spline movement stopped.
						hit.transform.GetComponent<CapsuleCollider>().enabled = false;
						hit.transform.GetComponentInChildren<SphereCollider>().enabled = false;
						hit.transform.GetComponent<Animator>().SetTrigger("Dead");
						GamePlayScript.EnemiesRemainig--;
						SpriteShot.SetTrigger("bodyShot");
						hit.transform.GetComponentInParent<EnemyBehavior>().transform.GetChild(0).gameObject.SetActive(false);
						Destroy(hit.transform.gameObject, 5.5f);
						if (hit.transform.GetComponent<EnemyBehavior>().EnemyState == 2)
						{
							hit.transform.GetComponent<SWS.splineMove>().Stop();
						}
					}
				}
				else if (hit.collider.tag == "EnemyHead" && hit.transform.GetComponentInParent<EnemyBehavior>().Health > 0)
				{
					GamePlayScript.starHeadShot = 1;
					Instantiate(smokePArticle[1], hit.point, Quaternion.identity);
					CrossHair.transform.GetChild(2).GetComponent<Animator>().SetTrigger("isShooting");
					hit.transform.GetComponentInParent<EnemyBehavior>().healthCanvas.transform.GetChild(1).GetComponent<Animator>().SetTrigger("ShowHealth");

					//killing the enemy with sniper = dead
					if (selectedGun == "sniper")
					{
						hit.transform.GetComponentInParent<EnemyBehavior>().Health = 0;
					}
					// killing the enemy with rifle = less damage
					else
						hit.transform.GetComponentInParent<EnemyBehavior>().Health -= UnityEngine.Random.Range(5 / rifleDifficulties, 15 / rifleDifficulties);
					// enemy died
					if (hit.transform.GetComponentInParent<EnemyBehavior>().Health <= 0)
					{
						// the enemy will not be able to touch the ground
						hit.transform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
						hit.transform.GetComponent<CapsuleCollider>().enabled = false;
						hit.transform.GetComponentInChildren<SphereCollider>().enabled = false;
						GamePlayScript.EnemiesRemainig--;
						SpriteShot.SetTrigger("headShot");

						// remove the health bar
						hit.transform.GetComponentInParent<EnemyBehavior>().transform.GetChild(0).gameObject.SetActive(false);
						// The whole enemy root is removed after 5.5 s, not just the head object.
						Destroy(hit.transform.GetComponentInParent<EnemyBehavior>().gameObject, 5.5f);
						hit.transform.GetComponentInParent<Animator>().SetTrigger("Dead");
						if (hit.transform.GetComponentInParent<EnemyBehavior>().EnemyState == 2)
						{
							hit.transform.GetComponentInParent<SWS.splineMove>().Stop();
						}

						// run the head shot sound
						GameObject.Find("headShot").GetComponent<AudioSource>().Play();
						print(GameObject.Find("headShot").GetComponent<AudioSource>().clip);
						print(hit.transform.tag + ", " + hit.transform.GetComponentInParent<EnemyBehavior>().Health);
					}
				}
				// hitting a drone 
				else if (hit.collider.tag == "drone" && hit.transform.GetComponent<DroneSys>().Health > 0)
				{
					Instantiate(smokePArticle[0], hit.point, Quaternion.identity);
					hit.transform.GetComponent<DroneSys>().healthCanvas.transform.GetChild(1).GetComponent<Animator>().SetTrigger("ShowHealth");
					CrossHair.transform.GetChild(2).GetComponent<Animator>().SetTrigger("isShooting");
					// sniper
					if (selectedGun == "sniper")
					{
						// A sniper hit on a drone deals 25 to 75 divided by the sniper divisor.
						hit.transform.GetComponent<DroneSys>().Health -= UnityEngine.Random.Range(25 / sniperDifficulties, 75 / sniperDifficulties);
					}

					//rifle
					else
						hit.transform.GetComponent<DroneSys>().Health -= UnityEngine.Random.Range(5 / rifleDifficulties, 15 / rifleDifficulties);
					// drone died
					if (hit.transform.GetComponent<DroneSys>().Health <= 0)
					{
						hit.transform.GetChild(1).GetComponent<Animator>().enabled = false;
						// The drone is destroyed at once, while its explosion emits 5 particles
						// and lasts 5 s.
						GameObject explosion = Instantiate(hit.transform.GetComponent<DroneSys>().Explosive, hit.point, Quaternion.identity);
						explosion.GetComponent<EllipsoidParticleEmitter>().Emit(5);
						GamePlayScript.EnemiesRemainig--;
						Destroy(hit.transform.gameObject);
						Destroy(explosion, 5f);

					}
				}

				// hitting the Vehicle
				else if (hit.collider.tag == "EnemyVehicle" && hit.transform.GetComponent<VehicleAI>().Health > 0)
				{
					Instantiate(smokePArticle[0], hit.point, Quaternion.identity);
					CrossHair.transform.GetChild(2).GetComponent<Animator>().SetTrigger("isShooting");
					hit.transform.GetComponent<VehicleAI>().healthCanvas.transform.GetChild(1).GetComponent<Animator>().SetTrigger("ShowHealth");
					// sniper
					if (selectedGun == "sniper")
					{
						hit.transform.GetComponent<VehicleAI>().Health -= UnityEngine.Random.Range(15 / sniperDifficulties, 30 / sniperDifficulties);
					}

					//rifle
					else
						hit.transform.GetComponent<VehicleAI>().Health -= UnityEngine.Random.Range(1 / rifleDifficulties, 5 / rifleDifficulties);
					// vehicle died
					if (hit.transform.GetComponent<VehicleAI>().Health <= 0)
					{
						GameObject explosion = Instantiate(hit.transform.GetComponent<VehicleAI>().Explosive, hit.point, Quaternion.identity);
						explosion.GetComponent<EllipsoidParticleEmitter>().Emit(5);
						Destroy(hit.transform.gameObject);
						Destroy(explosion, 5f);

					}
				}
				// hitting humans
				else if (hit.transform.tag == "Humans")
				{
					// Humans have no health: one hit turns off the collider and plays the die
					// animation.
					hit.transform.GetComponent<CapsuleCollider>().enabled = false;
					hit.transform.GetComponent<Animator>().SetTrigger("die");
				}
			}
		}
	}

	// for physical bullets (instantiate the bullet every fire)
	void OnTriggerEnter(Collider col)
	{
		// Any object tagged bullet that touches this object's trigger is destroyed on contact.
		if (col.gameObject.tag == "bullet")
		{
			Destroy(col.gameObject);
		}
	}

	// for controling the Time.timeScale : last bullet
	void stopSlowMotion()
	{
		// Clearing this flag stops Update from rewriting the time scale each frame.
		isSlowMoTrue = false;
	}

	// stop slow motion effect if last bullet missed
	void destroySlowMotion()
	{

		// Hides HUD 0 and the flash effect. In mode 1 it also sets the player's health back to
		// 100.
		GamePlayScript.Instance.HUD[0].SetActive(false);
		if (Level_Selection.currentMode == 1)
		{
			GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>().PlayerHealth = 100;
		}
		flashSlowMotion.gameObject.SetActive(false);

	}

	// the Script for the last bullet (before the animation ended)
	IEnumerator lastBullet(GameObject obj, string name)
	{
		// This line runs before the first yield, at the moment StartCoroutine is called, so the
		// next shot no longer takes the slow-motion path.
		isSlowMo = false;
		yield return new WaitForSeconds(1f); // wait for the animation to end

		// A head hit freezes the parent rigidbody and turns off the head sphere and parent
		// capsule. A body hit works on the body object directly. Both paths count the kill, remove
		// the object after 5.5 s and schedule levelComplete two seconds later.
		if (name == "EnemyHead")
		{
			GamePlayScript.starHeadShot = 1;
			obj.GetComponentInParent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
			// the enemy will not be able to touch the ground
			obj.GetComponent<SphereCollider>().enabled = false;
			obj.GetComponentInParent<CapsuleCollider>().enabled = false;
			GamePlayScript.EnemiesRemainig--;
			SpriteShot.SetTrigger("headShot");

			obj.GetComponentInParent<EnemyBehavior>().transform.GetChild(0).gameObject.SetActive(false);    // remove the health bar
			Destroy(obj, 5.5f);
			obj.GetComponentInParent<Animator>().SetTrigger("Dead");
			Invoke("levelComplete", 2);
			if (obj.GetComponentInParent<EnemyBehavior>().EnemyState == 2)
			{
				obj.GetComponentInParent<SWS.splineMove>().Stop();
			}
		}
		else
		{
			GamePlayScript.starBodyShot = 1;
			obj.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
			obj.GetComponent<CapsuleCollider>().enabled = false;
			obj.GetComponentInChildren<SphereCollider>().enabled = false;
			obj.GetComponent<Animator>().SetTrigger("Dead");
			GamePlayScript.EnemiesRemainig--;

			SpriteShot.SetTrigger("bodyShot");
			obj.GetComponentInParent<EnemyBehavior>().transform.GetChild(0).gameObject.SetActive(false);
			Destroy(obj, 5.5f);
			Invoke("levelComplete", 2);
			if (obj.GetComponent<EnemyBehavior>().EnemyState == 2)
			{
				obj.GetComponent<SWS.splineMove>().Stop();
			}
		}
	}

	void levelComplete()
	{
		// Hands level completion to GamePlayScript once the last kill has played out.
		GamePlayScript.Instance.LevelComplete();
	}

}
