/*
 * Switches a set of fog objects on or off together; Start turns all of them off.
 */
using UnityEngine;

public class CaveArea : MonoBehaviour
{
    public GameObject[] innerFogEffects;

    // Use this for initialization
    void Start()
    {
        EnableFogEffect(false);
    }

    public void EnableFogEffect(bool enable)
    {
        int numberOfEffects = innerFogEffects.Length;
        for (int i = 0; i < numberOfEffects; ++i)
        {
            // Only objects not already in the requested state are changed.
            if (innerFogEffects[i].activeSelf != enable)
            {
                innerFogEffects[i].SetActive(enable);
            }
        }

    }
}
