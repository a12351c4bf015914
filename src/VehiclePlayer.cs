/*
 * Eases the vehicle health bar downward toward PlayerHealth/100 by twice frame time per frame, and
 * calls Levelfail on each frame once health is at or below zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class VehiclePlayer : MonoBehaviour {

    public Image health;
    public float PlayerHealth = 100f;

	// Use this for initialization
	void Start () {
		
	}

    void Update()
    {
        if (PlayerHealth <= 0f)
        {
            GamePlayScript.Instance.Levelfail();
        }

        if (health.fillAmount >= PlayerHealth/100f)
        {
            health.fillAmount = Mathf.Lerp(health.fillAmount, PlayerHealth / 100f, Time.deltaTime * 2f);
        }
        else
        {
            transform.GetChild(1).GetChild(3).gameObject.SetActive(true);
        }
    }
}
