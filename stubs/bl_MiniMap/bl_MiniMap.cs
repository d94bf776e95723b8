// Stand-in for the bl_MiniMap asset: the map and its items keep their state; nothing is drawn.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour { }

public class bl_MiniMapItem : MonoBehaviour
{
    public void DestroyItem(bool immediate)
    {
        if (immediate) DestroyImmediate(this); else Destroy(this);
    }
}
