using UnityEngine;

/// <summary>
/// The player's state, written by InputManager and HandleShooting and read by movement,
/// shooting and animation. Only onGround and reloading are worked out here.
/// </summary>
public class StatesManager : MonoBehaviour {

	public bool aiming;
	public bool canRun;
	public bool walk;
	public bool shoot;
	public bool reloading;
	public bool onGround;

	public float horizontal;
	public float vertical;

	public Vector3 lookPosition;
	public Vector3 lookHitPosition;

	public LayerMask layerMask;

	public float groundDistance = 0.3f;

	void FixedUpdate () {
		// A short ray down from just above the feet; layerMask is set by InputManager.
		RaycastHit hit;
		onGround = Physics.Raycast (transform.position + Vector3.up * 0.1f, Vector3.down, out hit, groundDistance, layerMask);
		// Reloading lasts while the Animator plays the state that the Reload trigger leads to.
		reloading = GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Reloading");
	}
}
