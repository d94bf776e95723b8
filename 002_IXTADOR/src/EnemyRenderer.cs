//
//  EnemyRenderer.cs
//

using UnityEngine;

public class EnemyRenderer : MonoBehaviour
{
    public Enemy parent;

    // Private
    void OnBecameInvisible()
    {
        if (parent)
        {
            bool remove = parent.Remove();
            if (!remove)
            {
                parent.EnableComponents(false, true);
            }
        }
    }

    /// <summary>
    /// Re-enables the parent's components once any camera sees the renderer again.
    /// </summary>
    void OnBecameVisible()
    {
        if (parent)
        {
            parent.EnableComponents(true, true);
        }
    }
}
