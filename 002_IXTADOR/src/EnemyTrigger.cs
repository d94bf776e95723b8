//
//  EnemyTrigger.cs
//

using UnityEngine;

public class EnemyTrigger : MonoBehaviour
{
    public EnemyCreatorPlace creatorPlace;
    public Constants.EnemyTriggerType type;

    // Private
    void Start()
    {
    }

    /// <summary>
    /// Only objects tagged Player set it off. Disabling the attached SphereCollider afterwards
    /// stops further trigger events from that collider, so the provoke happens once.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            // Small triggers wake every small enemy of creatorPlace, and any other type wakes the
            // big one.
            if (type == Constants.EnemyTriggerType.kEnemyTriggerSmall)
            {
                creatorPlace.ProvokeSmallEnemies();
            }
            else
            {
                creatorPlace.ProvokeBigEnemy();
            }

            GetComponent<SphereCollider>().enabled = false;
        }
    }
}
