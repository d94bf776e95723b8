/*
 * Sets an attached AudioSource's volume once at start from Controller.GetSFXValue.
 */
using UnityEngine;

public class VolumeAdjuster : MonoBehaviour
{
    private void Start()
    {
        // Objects without an AudioSource are left untouched.
        if (GetComponent<AudioSource>())
        {
            GetComponent<AudioSource>().volume = Controller.GetSFXValue();
        }
    }
}
