/*
 * Destroys its own GameObject m_time seconds after Start.
 */
using UnityEngine;

public class SelfDestroy : MonoBehaviour {

    public float m_time = 1.0f;

	void Start ()
    {
        Destroy(gameObject,m_time);
	}
}
