/*
 * Holds the camera for an intro animation. Start turns off mouse look and the second HUD, and
 * plays the Animator only in mode 2. cameraAnim hands control back by restoring time scale, the
 * look scripts and the HUD.
 */
using UnityEngine;

public class mode2Camera : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GetComponentInParent<FreeCameraLook>().enabled = false;
        GamePlayScript.Instance.HUD[1].SetActive(false);
        if (Level_Selection.currentMode == 2)
        {
            GetComponent<Animator>().enabled = true;
        }
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void cameraAnim ()
    {
        Time.timeScale = 1f;
        GetComponentInParent<FreeCameraLook>().enabled = true;
        transform.parent.parent.parent.GetComponent<FreeCameraLook>().enabled = true;
        transform.root.GetChild(0).gameObject.SetActive(false);
        GamePlayScript.Instance.HUD[1].SetActive(true);
        GetComponent<Animator>().enabled = false;
        transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
        // This sets the world position, not the local one, to the origin.
        transform.position = Vector3.zero;
    }
}
