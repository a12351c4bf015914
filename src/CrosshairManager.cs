using UnityEngine;

/// <summary>
/// Shows one crosshair, the one at index. Callers set index and call Start again to switch.
/// </summary>
public class CrosshairManager : MonoBehaviour {

	public static CrosshairManager instace;

	public int index;
	public GameObject[] crosshairs;

	public static CrosshairManager GetInstance () {
		return instace;
	}

	void Awake () {
		instace = this;
	}

	public void Start () {
		for (int i = 0; i < crosshairs.Length; i++) {
			crosshairs[i].SetActive (i == index);
		}
	}
}
