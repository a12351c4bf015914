using UnityEngine;

/// <summary>
/// Turns the player's aim toward the look position while aiming. Disabled when the player dies.
/// </summary>
public class IkHandler : MonoBehaviour {

	public Transform aimPivot;

	StatesManager states;

	void Start () {
		states = GetComponent<StatesManager> ();
	}

	void LateUpdate () {
		if (states.aiming) {
			aimPivot.LookAt (states.lookPosition);
		}
	}
}
