// Stand-in for the effects pack's EffectSettings: keeps the target the effect is sent at; nothing is drawn.
using UnityEngine;

public class EffectSettings : MonoBehaviour
{
    public GameObject Target;
}
