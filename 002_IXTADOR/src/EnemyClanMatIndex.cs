//
//  EnemyClanMatIndex.cs
//

using UnityEngine;

public class EnemyClanMatIndex : MonoBehaviour
{
    public int matIndex;
    public RendererCollection myRenderer;

    // Private
    void Start()
    {
        // An index at or past the end of EditPanel.mats leaves this enemy's materials unchanged.
        int matCount = GameController.SharedController().editUI.GetComponent<EditPanel>().mats.Length;
        if (matCount > matIndex)
        {
            MaterialCollection col = GameController.SharedController().editUI.GetComponent<EditPanel>().mats[matIndex];

            if (myRenderer.mainRenderer != null)
            {
                // The materials array is edited and then assigned back as a whole, since Unity's
                // materials getter hands out an array whose edits don't reach the renderer. The
                // main renderer needs at least two slots: slot 0 takes the body and slot 1 the
                // wings.
                Material[] mats = myRenderer.mainRenderer.materials;
                mats[1] = col.wingsMat;
                mats[0] = col.bodyMat;
                myRenderer.mainRenderer.materials = mats;
            }

            if (myRenderer.hornRenderer != null)
            {
                Material[] mats = myRenderer.hornRenderer.materials;
                // The horn reuses the body material in its first slot.
                mats[0] = col.bodyMat;
                myRenderer.hornRenderer.materials = mats;
            }
        }
    }
}
