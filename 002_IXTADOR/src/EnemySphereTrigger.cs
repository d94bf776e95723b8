//
//  EnemySphereTrigger.cs
//

using UnityEngine;

/// <summary>
/// Has only an empty Start, so it adds no behaviour of its own.
/// </summary>
public class EnemySphereTrigger : MonoBehaviour
{
    // Private
    void Start()
    {
    }
}
