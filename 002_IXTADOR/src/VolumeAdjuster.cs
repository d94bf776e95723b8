using UnityEngine;

public class VolumeAdjuster : UnityEngine.MonoBehaviour
{
    private void Start()
    {
        if (GetComponent<AudioSource>())
        {
            GetComponent<AudioSource>().volume = Controller.GetSFXValue();
        }
    }
}
