/*
 * Applies one of several body-and-wings material pairs to the avatar's main and horn renderers. At
 * Start it restores the index stored in Controller, and a button press both applies a new index
 * and stores it. It can also start and stop a named animation on the avatar.
 */
using UnityEngine;
public class EditPanel : MonoBehaviour
{
    public MaterialCollection[] mats;
    public RendererCollection avatarRenderer;
    public Animation avatarAnimation;
    public string avatarAnimName;

    void Start()
    {
        SetMaterial(Controller.GetAvatarMatIndex());
    }

    void SetMaterial(int index)
    {
        // index must be within mats, because an out-of-range stored or button value throws here.
        MaterialCollection matCollection = mats[index];

        // Renderer.materials hands back an array, so the slots are edited and then assigned back;
        // the main renderer needs at least two slots, with body in slot 0 and wings in slot 1.
        Material[] materials = avatarRenderer.mainRenderer.materials;
        materials[1] = matCollection.wingsMat;
        materials[0] = matCollection.bodyMat;
        avatarRenderer.mainRenderer.materials = materials;

        Material[] hornMaterials = avatarRenderer.hornRenderer.materials;
        hornMaterials[0] = matCollection.bodyMat;
        avatarRenderer.hornRenderer.materials = hornMaterials;
    }

    public void MatButtonPressed(int index)
    {
        SetMaterial(index);
        // Storing the index lets the next Start restore this choice.
        Controller.SetAvatarMatIndex(index);
    }

    public void StartAnimation()
    {
        StartCoroutine(avatarAnimation.Play(avatarAnimName, false, (() => {
            Debug.Log("onComplete");
        })));
    }

    public void StopAnimation()
    {
        avatarAnimation.Stop();
    }
}

[System.Serializable]
public class RendererCollection
{
    public Renderer mainRenderer;
    public Renderer hornRenderer;
}

[System.Serializable]
public class MaterialCollection
{
    public Material bodyMat;
    public Material wingsMat;
}
