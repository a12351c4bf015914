/*
 * Runs a timed player shield and its cooldown. Shielded toggles the shield on or off. While it is
 * on, Update counts disableShieldIn down from 5 seconds and sets the static isShieldAnim, which
 * VehicleAI reads to skip damage. When the count runs out, the button fill climbs by a tenth of
 * frame time, so it takes about 10 seconds to reach 1. NotShielded then resets the timers and the
 * button becomes usable again.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniGun : MonoBehaviour {

    public bool isShieldTime;
    public static bool isShieldAnim;
    public float disableShieldIn = 5f;
    private float reEnableShield;
    public Animator ShiledAnim;
    public Button ShieldButton;

    // Use this for initialization
    void Start () {
        isShieldTime = false;
    }

    // Update is called once per frame
    void Update () {
        ShiledAnim.SetBool("isShield", isShieldAnim);
        if (isShieldTime)
        {
            if(disableShieldIn >= 0f)
            {
                isShieldAnim = true;
                disableShieldIn -= Time.deltaTime;
            }
            else
            {
                isShieldAnim = false;
                reEnableShield += (Time.deltaTime/10);

                ShieldButton.gameObject.GetComponent<Image>().fillAmount = reEnableShield;
                ShieldButton.interactable = false;
                if (reEnableShield >= 1f)
                {
                    NotShielded();
                    ShieldButton.interactable = true;
                }
            }
        }
	}

    public void Shielded()
    {
        isShieldTime = !isShieldTime;
        // Switching off mid-use resets both timers, so the next activation gets the full 5
        // seconds.
        if(isShieldTime == false)
        {
            isShieldAnim = false;
            disableShieldIn = 5f;
            reEnableShield = 0;
        }
    }

    public void NotShielded()
    {
        disableShieldIn = 5f;
        reEnableShield = 0;
        isShieldTime = false;
    }

}
