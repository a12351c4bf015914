using UnityEngine;

/// <summary>
/// Wobbles the camera's parent around its rest position while enabled; positionShakeSpeed sets
/// how strong the wobble is.
/// </summary>
public class ShakeCamera : MonoBehaviour {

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
