using UnityEngine;

/// <summary>
/// Shop weapon carousel. Its children are the items; only the one at currentweapon is shown.
/// </summary>
public class SliderMenu : MonoBehaviour {

	public static int currentweapon;

	void OnEnable () {
		currentweapon = 0;
		ShowCurrent ();
	}

	/// <summary>
	/// Stops at the last item, no wrap.
	/// </summary>
	public void Next () {
		if (currentweapon < transform.childCount - 1) {
			currentweapon++;
			ShowCurrent ();
		}
	}

	/// <summary>
	/// Stops at the first item, no wrap.
	/// </summary>
	public void Previous () {
		if (currentweapon > 0) {
			currentweapon--;
			ShowCurrent ();
		}
	}

	void ShowCurrent () {
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild (i).gameObject.SetActive (i == currentweapon);
		}
	}
}
