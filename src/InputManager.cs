/*
 * Turns keyboard axes and UI button calls into fields on the StatesManager on this object, and
 * drives the camera's distance, field of view and shake target from them. aim, isShoot,
 * SwitchWeapon and ReloadWeapon set mouse1, mouse2 and the static gun state on HandleShooting.
 * Each FixedUpdate then reads the axes, derives aiming and shooting, picks camera targets, eases
 * the camera toward them and raycasts from the camera to give StatesManager its look points. Start
 * must run first, because it caches the camera transforms and the StatesManager that every later
 * step uses.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class InputManager : MonoBehaviour
{

    public AudioClip sniperClip;
    public AudioClip reloadClip;

    /// <summary>
    /// Copied from the Input axes each FixedUpdate, then passed to states unchanged.
    /// </summary>
    public float horizontal;
    public float vertical;
    /// <summary>
    /// mouse1 and mouse2 are set to 0 or 1 by isShoot and aim; UpdateStates treats mouse2 above 0
    /// as aiming and mouse1 above .5 as the trigger held.
    /// </summary>
    public float mouse1;
    public float mouse2;
    public float fire3;
    public float middleMouse;
    public float mouseX;
    public float mouseY;

    [HideInInspector]
    public FreeCameraLook camProperties;
    public float normalFov = 60;
    public float aimFov = 40;
    /// <summary>
    /// Local z positions of camTrans under the pivot; FixedUpdate eases the camera toward whichever
    /// one UpdateStates picks.
    /// </summary>
    public float cameraNormalz = -2f;
    public float cameraAimingZ = -0.86f;

    [HideInInspector]
    public Transform camPivot;
    [HideInInspector]
    public Transform camTrans;

    CrosshairManager crosshairManager;

    ShakeCamera shakeCam;
    /// <summary>
    /// HandleShake picks one of these as targetShake: recoil while shooting, movement while
    /// vertical input is nonzero, otherwise the minimum.
    /// </summary>
    public float shakeRecoil = .5f;
    public float shakeMovement = .3f;
    public float shakeMin = .1f;

    StatesManager states;

    float targetFov;
    float curFov;
    float targetZ;
    float actualZ;
    float curZ;
    LayerMask layerMask;
    float targetShake;
    float curShake;
    public Slider slider;

    public GameObject[] weapons;
    public GameObject[] weaponsToCarry;
    float wiggie;
    void Start()
    {
        // Relies on a camera hierarchy of FreeCameraLook root, its first child as pivot, and that
        // pivot's first child as the camera transform.
        crosshairManager = CrosshairManager.GetInstance();
        camProperties = FreeCameraLook.GetInstance();
        camPivot = camProperties.transform.GetChild(0);
        camTrans = camPivot.transform.GetChild(0);

        shakeCam = camPivot.GetComponentInChildren<ShakeCamera>();

        states = GetComponent<StatesManager>();
        // Every layer except this object's own, so the look raycast passes through the player; for
        // layer 8 only bit 256 is cleared.
        layerMask = ~(1 << gameObject.layer);
        states.layerMask = layerMask;
    }

    void FixedUpdate()
    {
        // Order matters: UpdateStates sets the base targetFov and states.shoot, which HandleShake
        // then reads and adds recoil to within the same step.
        HandleInput();
        UpdateStates();
        HandleShake();

        var ray = new Ray(camTrans.position, camTrans.forward);
        // lookPosition is a point 20 units along the camera's forward; lookHitPosition is the
        // first hit within 100 units, or lookPosition when nothing is hit.
        states.lookPosition = ray.GetPoint(20);

        RaycastHit hit;
        if (Physics.Raycast(ray.origin, ray.direction, out hit, 100, layerMask))
        {
            states.lookHitPosition = hit.point;
        }
        else
        {
            states.lookHitPosition = states.lookPosition;
        }

        // Eases curZ toward targetZ. With a 0.02 s step the factor is 0.3, so going from -2 to
        // -0.86 the first step lands at about -1.66.
        curZ = Mathf.Lerp(curZ, targetZ, Time.deltaTime * 15f);
        camTrans.localPosition = new Vector3(0, 0, curZ);
    }

    void HandleInput()
    {
        horizontal = Input.GetAxis("Horizontal");
        vertical = Input.GetAxis("Vertical");
    }

    void UpdateStates()
    {
        // Aiming needs ground contact, and running is blocked while aiming.
        states.aiming = states.onGround && mouse2 > 0;
        states.canRun = !states.aiming;
        states.walk = fire3 > 0;

        states.horizontal = horizontal;
        states.vertical = vertical;

        if (states.aiming)
        {
            targetZ = cameraAimingZ;

            if (HandleShooting.selectedGun == "sniper")
            {

                // The sniper zoom takes the FOV straight from the slider, so the slider's range is
                // the zoom range in degrees.
                targetFov = slider.value;

            }
            else
            {
                targetFov = aimFov;
            }
            // Shooting is possible only while aiming and not reloading.
            if (mouse1 > .5f && !states.reloading)
            {
                states.shoot = true;
            }
            else
            {
                states.shoot = false;
            }
        }
        else
        {
            states.shoot = false;
            targetZ = cameraNormalz;
            targetFov = normalFov;
        }
    }

    void HandleShake()
    {

        if (states.shoot)
        {
            targetShake = shakeRecoil;
            // UpdateStates resets targetFov every step, so the +5 does not build up; an aimFov of
            // 40 becomes 45 while firing.
            targetFov = targetFov + 5;
        }
        else if (states.vertical != 0)
        {
            targetShake = shakeMovement;
        }
        else
        {
            targetShake = shakeMin;
        }

        curShake = Mathf.Lerp(curShake, targetShake, Time.deltaTime * 10);

        if (HandleShooting.selectedGun == "sniper")
        {
            curFov = Mathf.Lerp(curFov, targetFov, Time.deltaTime * 15);
            Camera.main.fieldOfView = curFov;
        }
        else
        {
            curFov = Mathf.Lerp(curFov, targetFov, Time.deltaTime * 15);
            Camera.main.fieldOfView = curFov;
        }
    }

    /// <summary>
    /// A rifle always passes the gate; a sniper passes only while loaded, and otherwise aiming is
    /// cleared. Aiming hides the in-hand sniper model and shows the zoom slider, sets crosshair
    /// index 1 for the sniper or 0 for the rifle, and enables the ShakeCamera on the main camera's
    /// parent. Releasing reverses these.
    /// </summary>
    public void aim(bool isAim)
    {
        if (!HandleShooting.isSniperEmpty || HandleShooting.selectedGun == "rifle")
        {
            if (isAim && !states.reloading)
            {
                mouse2 = 1;

                GetComponent<Animator>().SetBool("isHiding", false);
                if (HandleShooting.selectedGun == "sniper")
                {
                    if (HandleShooting.selectedGun == "sniper")
                    {
                        weapons[1].SetActive(false);

                        slider.gameObject.SetActive(true);
                    }
                    // Start is called directly so the crosshair applies the new index at once.
                    CrosshairManager.instace.index = 1;
                    CrosshairManager.instace.Start();
                }
                else
                {
                    CrosshairManager.instace.index = 0;
                    CrosshairManager.instace.Start();
                }
                Camera.main.transform.parent.GetComponent<ShakeCamera>().enabled = true;
            }
            else
            {

                mouse2 = 0;
                GetComponent<Animator>().SetBool("isHiding", true);
                CrosshairManager.instace.index = 0;
                CrosshairManager.instace.Start();
                if (HandleShooting.selectedGun == "sniper")
                {
                    weapons[1].SetActive(true);
                    slider.gameObject.SetActive(false);

                }
                Camera.main.transform.parent.GetComponent<ShakeCamera>().enabled = false;
            }
        }
        else
        {
            mouse2 = 0;
        }
    }

    /// <summary>
    /// Fires only while mouse2 is 1, so aim(true) must come first. An empty sniper reloads instead
    /// of firing. Each sniper press replays its clip, and this method only ever sets
    /// EnemyBehavior.IsPlayerFiring to true.
    /// </summary>
    public void isShoot(bool isShooting)
    {
        if (!HandleShooting.isSniperEmpty || HandleShooting.selectedGun == "rifle")
        {
            if (isShooting && mouse2 == 1)
            {

                if (HandleShooting.selectedGun == "sniper")
                {
                    GetComponent<AudioSource>().clip = sniperClip;
                    GetComponent<AudioSource>().Play();
                }

                mouse1 = 1;
                EnemyBehavior.IsPlayerFiring = true;
            }
            else
            {
                mouse1 = 0;
            }
        }
        else
        {
            ReloadWeapon();
        }
    }

    /// <summary>
    /// curBullets index 0 is the rifle, refilled to 30; index 1 is the sniper, refilled to 1. A
    /// full magazine does nothing. A sniper reload also clears isSniperEmpty, shows its model and
    /// resets the crosshair.
    /// </summary>
    public void ReloadWeapon()
    {

        if (HandleShooting.selectedGun == "rifle" && GetComponent<HandleShooting>().curBullets[0] < 30)
        {
            GetComponent<Animator>().SetTrigger("Reload");
            GameObject.Find("reload").GetComponent<AudioSource>().Play();
            GetComponent<HandleShooting>().curBullets[0] = 30;
        }
        else if (HandleShooting.selectedGun == "sniper" && GetComponent<HandleShooting>().curBullets[1] < 1)
        {
            GetComponent<Animator>().SetTrigger("Reload");
            GameObject.Find("reload").GetComponent<AudioSource>().Play();
            GetComponent<HandleShooting>().curBullets[1] = 1;
            HandleShooting.isSniperEmpty = false;
            weapons[1].SetActive(true);
            CrosshairManager.instace.index = 0;
            CrosshairManager.instace.Start();
        }
    }

    /// <summary>
    /// selectedGun flips at once, so aim(false) and later input already see the new gun; leaving
    /// the sniper also hides its zoom slider. Only the model swap waits 0.5 s.
    /// </summary>
    public void SwitchWeapon()
    {
        GetComponent<Animator>().SetTrigger("Switch");

        if (HandleShooting.selectedGun == "rifle")
        {
            HandleShooting.selectedGun = "sniper";
            aim(false);
            CrosshairManager.instace.index = 0;
            CrosshairManager.instace.Start();
            // Invoke looks the method up by name, so renaming SniperSwitch or RifleSwitch breaks
            // the delayed model swap.
            Invoke("SniperSwitch", 0.5f);
        }
        else
        {
            HandleShooting.selectedGun = "rifle";
            aim(false);
            slider.gameObject.SetActive(false);
            CrosshairManager.instace.index = 0;
            CrosshairManager.instace.Start();
            Invoke("RifleSwitch", 0.5f);
        }
    }
    /// <summary>
    /// Shows the rifle in hand and the sniper as the carried model; SniperSwitch is its mirror
    /// image.
    /// </summary>
    void RifleSwitch()
    {
        weapons[0].SetActive(true);
        weapons[1].SetActive(false);
        weaponsToCarry[0].SetActive(false);
        weaponsToCarry[1].SetActive(true);

    }
    void SniperSwitch()
    {
        weapons[1].SetActive(true);
        weapons[0].SetActive(false);
        weaponsToCarry[1].SetActive(false);
        weaponsToCarry[0].SetActive(true);

    }
}
