// Stand-in for the effects pack's EffectSettings: carries the effect to the Target the game sets, as the pack's projectile does,
// and removes it once there; nothing is drawn.
using UnityEngine;

public class EffectSettings : MonoBehaviour
{
    public GameObject Target;
    public float MoveSpeed = 20;

    void Update()
    {
        if (Target == null) return;
        if (transform.position == Target.transform.position) Destroy(gameObject);
        else transform.position = Vector3.MoveTowards(transform.position, Target.transform.position, MoveSpeed * Time.deltaTime);
    }
}
