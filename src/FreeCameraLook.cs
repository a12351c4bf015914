using UnityEngine;

/// <summary>
/// Camera rig: follows its target and turns with look input. The rig yaws, its pivot (child 0)
/// pitches, and the camera is the pivot's child 0.
/// </summary>
public class FreeCameraLook : FollowTarget {

	private static FreeCameraLook instance;

	public float moveSpeed = 5f;
	public float turnSpeed = 1.5f;
	public float sensitvity = 1f;
	public float tiltMin = -35f;
	public float tiltMax = 35f;

	public static FreeCameraLook GetInstance () {
		return instance;
	}

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// Runs only while enabled, so the menus and the intro animation stop the look by disabling it.
	/// </summary>
	void Update () {
		float x = Input.GetAxis ("Mouse X") * turnSpeed * sensitvity;
		float y = Input.GetAxis ("Mouse Y") * turnSpeed * sensitvity;

		transform.Rotate (0f, x, 0f);

		// Pitch is read back as -180..180 so the clamp works on both sides of level.
		Transform pivot = transform.GetChild (0);
		float tilt = pivot.localEulerAngles.x;
		if (tilt > 180f) {
			tilt -= 360f;
		}
		tilt = Mathf.Clamp (tilt - y, tiltMin, tiltMax);
		pivot.localEulerAngles = new Vector3 (tilt, 0f, 0f);
	}

	protected override void Follow (float deltaTime) {
		transform.position = Vector3.Lerp (transform.position, target.position, deltaTime * moveSpeed);
	}
}
