using UnityEngine;

/// <summary>
/// Menu music. The first instance is kept across scenes and plays its AudioSource; the level
/// removes it when it starts.
/// </summary>
public class BackGroundMusic : MonoBehaviour {

	private static BackGroundMusic instance;

	public static BackGroundMusic Instance {
		get {
			return instance;
		}
	}

	void Awake () {
		// A copy loaded with a later scene removes itself, so the music does not restart.
		if (instance != null && instance != this) {
			Destroy (this.gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (this.gameObject);
		GetComponent<AudioSource> ().Play ();
	}
}
