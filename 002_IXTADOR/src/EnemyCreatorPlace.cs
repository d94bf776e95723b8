//
//  EnemyCreatorPlace.cs
//

using UnityEngine;

/// <summary>
/// Holds pre-placed enemies that EnemyTrigger wakes up.
/// </summary>
public class EnemyCreatorPlace : MonoBehaviour
{
    public Enemy[] smallEnemies;
    public Enemy bigEnemy;

    // Private
    void Start()
    {
        // Only the small enemies are activated here, and bigEnemy is left as it is.
        for (int i = 0; i < smallEnemies.Length; i++)
        {
            smallEnemies[i].gameObject.SetActive(true);
        }
    }

    // Public
    public void ProvokeSmallEnemies()
    {
        for (int i = 0; i < smallEnemies.Length; i++)
        {
            // Physics is switched on before Provoked so the enemy can move once it is woken.
            smallEnemies[i].GetComponent<Rigidbody>().isKinematic = false;
            smallEnemies[i].Provoked(false);
        }
    }

    public void ProvokeBigEnemy()
    {
        bigEnemy.GetComponent<Rigidbody>().isKinematic = false;
        bigEnemy.Provoked(false);
    }
}
