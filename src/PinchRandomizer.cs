/*
 * Shifts the AudioSource's pitch once, randomly, within plus or minus m_PinchRandom.
 */
using UnityEngine;

public class PinchRandomizer : MonoBehaviour {

    public float m_PinchRandom;

    AudioSource m_Source;

    void Start ()
    {
        m_Source = GetComponent<AudioSource>();
        m_Source.pitch += Random.Range(-m_PinchRandom, m_PinchRandom);
    }
}
