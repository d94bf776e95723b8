/*
 * Drives weather and short visual effects. A repeating timer turns on one randomly chosen rain
 * effect, triggers intense lightning every 5 seconds while it rains, and clears the rain after
 * rainDuration. The public Show methods turn on a thunderbolt, heart or floor effect and hide it
 * again 4 seconds after the latest call. Audio volumes start at Controller's SFX value and follow
 * the sound manager's AdjustVolume event from a quarter second after Start until destroy.
 */
using DigitalRuby.ThunderAndLightning;
using UnityEngine;

public class EffectsHandler : MonoBehaviour
{
    public GameObject[] rainEffects;
    public GameObject thunderboltEffect;
    public GameObject heartEffect;
    public GameObject floorEffect;
    public ThunderAndLightningScript thunderAndLightening;
    public float firstRainTime;
    public float otherRainTime;
    public float rainDuration;
    int snowEffectIndex;
    private AudioSource[] audioSources;

    void Start()
    {
        // Rain times are given in minutes: with firstRainTime 2 and otherRainTime 5, rain starts
        // at 120 seconds and then again every 300 seconds.
        InvokeRepeating("AddRain", firstRainTime*60, otherRainTime*60);
        thunderboltEffect.SetActive(false);
        heartEffect.SetActive(false);
        floorEffect.SetActive(false);
        float volume = Controller.GetSFXValue();
        HandleAdjustVolume(volume);
        Invoke("RegisterForVolumeEvents", 0.25f);
    }

    void OnDestroy()
    {
        UnRegisterForVolumeEvents();
        CancelInvoke();
    }

    void RegisterForVolumeEvents()
    {
        // Registered with a delay and removed in OnDestroy, so that volume changes stop reaching
        // this handler once it is destroyed.
        GameController.SharedController().soundManager.AdjustVolume += HandleAdjustVolume;
    }

    void UnRegisterForVolumeEvents()
    {
        GameController.SharedController().soundManager.AdjustVolume -= HandleAdjustVolume;
    }

    void HandleAdjustVolume(float volume)
    {
        for(int i = 0 ; i < rainEffects.Length; i++)
        {
            // Only an AudioSource on each object itself is adjusted; audio sources on child
            // objects keep their volume.
            if(rainEffects[i].GetComponent<AudioSource>())
            {
                rainEffects[i].GetComponent<AudioSource>().volume = volume;
            }
        }
        if(thunderboltEffect.GetComponent<AudioSource>())
        {
            thunderboltEffect.GetComponent<AudioSource>().volume = volume;
        }
        if (heartEffect.GetComponent<AudioSource>())
        {
            heartEffect.GetComponent<AudioSource>().volume = volume;
        }
        if (floorEffect.GetComponent<AudioSource>())
        {
            floorEffect.GetComponent<AudioSource>().volume = volume;
        }
        if (thunderAndLightening.GetComponent<AudioSource>())
        {
            thunderAndLightening.GetComponent<AudioSource>().volume = volume;
        }
    }

    void AddRain()
    {
        Invoke("RemoveRain", rainDuration * 60);
        // Lightning repeats every 5 seconds from 5 seconds after rain starts, until RemoveRain
        // cancels it.
        InvokeRepeating("AddLightening", 5, 5); 
        // The integer Range excludes its upper bound, so any index from 0 to Length-1 can be
        // picked.
        int rainIndex = Random.Range(0, rainEffects.Length);
        rainEffects[rainIndex].SetActive(true);
    }

    void RemoveRain()
    {
        CancelInvoke("AddLightening");
        // Every rain effect is turned off, not only the one that was picked.
        for(int i = 0 ; i < rainEffects.Length; i++)
        {
            rainEffects[i].gameObject.SetActive(false);
        }
    }

    void AddLightening()
    {
        thunderAndLightening.CallIntenseLightning();
    }

    void HideThunderBoltEffect()
    {
        thunderboltEffect.SetActive(false);
    }

    void HideHeartEffect()
    {
        heartEffect.SetActive(false);
    }

    void HideFloorEffect()
    {
        floorEffect.SetActive(false);
    }

    public void ShowThunderEffect()
    {
        // Turning the effect off before turning it on makes a repeat call restart the object
        // rather than leave it running as it is.
        if(thunderboltEffect.activeSelf)
        {
            thunderboltEffect.SetActive(false);
        }

        thunderboltEffect.SetActive(true);
        // Cancelling first resets the timer, so the effect hides 4 seconds after the most recent
        // call.
        CancelInvoke("HideThunderBoltEffect");
        Invoke("HideThunderBoltEffect", 4);
    }

    public void ShowHeartEffect()
    {
        if (heartEffect.activeSelf)
        {
            heartEffect.SetActive(false);
        }

        heartEffect.SetActive(true);
        CancelInvoke("HideHeartEffect");
        Invoke("HideHeartEffect",4);
    }

    public void ShowFloorEffect()
    {
        if (floorEffect.activeSelf)
        {
            floorEffect.SetActive(false);
        }

        floorEffect.SetActive(true);
        CancelInvoke("HideFloorEffect");
        Invoke("HideFloorEffect", 4);
    }
}
