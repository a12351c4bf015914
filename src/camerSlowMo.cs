using UnityEngine;

public class camerSlowMo : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Animation event that passes control to the current slow-motion bullet.
    /// </summary>
    public void stop ()
    {
        bulletRotation.insctance.AnimationFunction();
    }

}
