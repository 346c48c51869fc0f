/*
 * Plays the attached AudioSource when one is present, otherwise does nothing.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour {

    public void SoundPlay()
    {
        if (GetComponent<AudioSource>()) {
            GetComponent<AudioSource>().Play();
        }
    }
}
