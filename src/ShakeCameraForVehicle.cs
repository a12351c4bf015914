using UnityEngine;

/// <summary>
/// The vehicle camera's version of ShakeCamera: wobbles around its rest position while enabled,
/// as strongly as positionShakeSpeed says.
/// </summary>
public class ShakeCameraForVehicle : MonoBehaviour {

	public float positionShakeSpeed;
	public float frequency = 10f;
	public float amplitude = 0.05f;

	Vector3 restPosition;
	float timer;

	void Start () {
		restPosition = transform.localPosition;
	}

	void Update () {
		timer += Time.deltaTime * frequency;
		Vector3 offset = new Vector3 (Mathf.Sin (timer), Mathf.Cos (timer * 0.7f), 0f);
		transform.localPosition = restPosition + offset * amplitude * positionShakeSpeed;
	}
}
