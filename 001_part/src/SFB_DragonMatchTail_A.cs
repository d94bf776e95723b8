/*
 * Keeps the tail material's procedural inputs identical to those of an assigned body material,
 * using the same name for each input on both sides. Update resolves this renderer's shared
 * procedural material once it exists. It then runs up to three check groups (body colour,
 * underside colour, and dirt, grunge and weather effects), each chosen by its own switch. A check
 * writes a value only when the two materials differ, and then raises the shared rebuildTextures
 * flag. LateUpdate answers that flag with one rebuild after all Updates of the frame, and
 * ExecuteInEditMode keeps this cycle running while the scene is edited.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class SFB_DragonMatchTail_A : MonoBehaviour
{
    /// <summary>
    /// Not serialized, so it is null again after every load and is found by Update. Because it is
    /// the shared material, it is the same object for all renderers that use the asset, and they
    /// all show the copied values.
    /// </summary>
    ProceduralMaterial thisMaterial;
    /// <summary>
    /// Read-only source for every input. Until it is set, Update does no checking at all.
    /// </summary>
    public ProceduralMaterial bodyMaterial;
    /// <summary>
    /// Three independent switches, one per check method. Turning one off stops further copying for
    /// that group but does not restore the tail's earlier values.
    /// </summary>
    public bool matchBody = true;
    public bool matchUnderside = true;
    public bool matchSFX = true;

    /// <summary>
    /// Dirty flag written by all three check methods and cleared through LateUpdate, so any number
    /// of changes in one frame lead to one rebuild.
    /// </summary>
    bool rebuildTextures = false;

    public virtual void Update()
    {
        // Unity's bool conversion also counts a destroyed material as missing. A shared material
        // that is not procedural casts to null, so the lookup is retried on each frame and nothing
        // is copied.
        if (!thisMaterial)
        {
            thisMaterial = GetComponent<Renderer>().sharedMaterial as ProceduralMaterial;
        }

        // The check methods dereference both materials without testing them, so this guard must
        // stay in front of all three.
        if (bodyMaterial && thisMaterial)
        {
            //Conditionally match textures
            if(matchBody)
                CheckBody();

            // The order of the three groups does not matter, since they touch disjoint input names
            // and only ever set the flag.
            if(matchUnderside)
                CheckUnderside();

            if(matchSFX)
                CheckSFX();
        }
    }

    /// <summary>
    /// Copies the eight Body inputs, seven floats and one colour, under the same names from the
    /// body material. For example, if the body's BodyContrast is 0.6 and the tail's is 0.5, the
    /// tail is set to 0.6 and the flag is raised. On the next frame the two read equal and nothing
    /// is written.
    /// </summary>
    public virtual void CheckBody()
    {
        // Exact float comparison: any difference, however small, causes a copy. After the copy the
        // values match, so the check settles.
        if (thisMaterial.GetProceduralFloat("BodyHue") != bodyMaterial.GetProceduralFloat("BodyHue"))
        {
            thisMaterial.SetProceduralFloat("BodyHue", bodyMaterial.GetProceduralFloat("BodyHue"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("BodySaturation") != bodyMaterial.GetProceduralFloat("BodySaturation"))
        {
            thisMaterial.SetProceduralFloat("BodySaturation", bodyMaterial.GetProceduralFloat("BodySaturation"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("BodyLightness") != bodyMaterial.GetProceduralFloat("BodyLightness"))
        {
            thisMaterial.SetProceduralFloat("BodyLightness", bodyMaterial.GetProceduralFloat("BodyLightness"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("BodyContrast") != bodyMaterial.GetProceduralFloat("BodyContrast"))
        {
            thisMaterial.SetProceduralFloat("BodyContrast", bodyMaterial.GetProceduralFloat("BodyContrast"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("BodyOverlayAO") != bodyMaterial.GetProceduralFloat("BodyOverlayAO"))
        {
            thisMaterial.SetProceduralFloat("BodyOverlayAO", bodyMaterial.GetProceduralFloat("BodyOverlayAO"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("BodyOverlayBlend") != bodyMaterial.GetProceduralFloat("BodyOverlayBlend"))
        {
            thisMaterial.SetProceduralFloat("BodyOverlayBlend", bodyMaterial.GetProceduralFloat("BodyOverlayBlend"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("BodyRoughnessShift") != bodyMaterial.GetProceduralFloat("BodyRoughnessShift"))
        {
            thisMaterial.SetProceduralFloat("BodyRoughnessShift", bodyMaterial.GetProceduralFloat("BodyRoughnessShift"));
            rebuildTextures = true;
        }
        // Colour equality in Unity allows a small tolerance, so near-identical colours are not
        // copied.
        if (thisMaterial.GetProceduralColor("BodyOverlayColor") != bodyMaterial.GetProceduralColor("BodyOverlayColor"))
        {
            thisMaterial.SetProceduralColor("BodyOverlayColor", bodyMaterial.GetProceduralColor("BodyOverlayColor"));
            rebuildTextures = true;
        }
    }

    /// <summary>
    /// Applies the same compare-then-write rule to the underside's seven floats and overlay colour,
    /// again read under identical names. The body material therefore has to expose these underside
    /// inputs too.
    /// </summary>
    public virtual void CheckUnderside()
    {
        if (thisMaterial.GetProceduralFloat("UndersideHue") != bodyMaterial.GetProceduralFloat("UndersideHue"))
        {
            thisMaterial.SetProceduralFloat("UndersideHue", bodyMaterial.GetProceduralFloat("UndersideHue"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("UndersideSaturation") != bodyMaterial.GetProceduralFloat("UndersideSaturation"))
        {
            thisMaterial.SetProceduralFloat("UndersideSaturation", bodyMaterial.GetProceduralFloat("UndersideSaturation"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("UndersideLightness") != bodyMaterial.GetProceduralFloat("UndersideLightness"))
        {
            thisMaterial.SetProceduralFloat("UndersideLightness", bodyMaterial.GetProceduralFloat("UndersideLightness"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("UndersideContrast") != bodyMaterial.GetProceduralFloat("UndersideContrast"))
        {
            thisMaterial.SetProceduralFloat("UndersideContrast", bodyMaterial.GetProceduralFloat("UndersideContrast"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("UndersideOverlayAO") != bodyMaterial.GetProceduralFloat("UndersideOverlayAO"))
        {
            thisMaterial.SetProceduralFloat("UndersideOverlayAO", bodyMaterial.GetProceduralFloat("UndersideOverlayAO"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("UndersideOverlayBlend") != bodyMaterial.GetProceduralFloat("UndersideOverlayBlend"))
        {
            thisMaterial.SetProceduralFloat("UndersideOverlayBlend", bodyMaterial.GetProceduralFloat("UndersideOverlayBlend"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("UndersideRoughnessShift") != bodyMaterial.GetProceduralFloat("UndersideRoughnessShift"))
        {
            thisMaterial.SetProceduralFloat("UndersideRoughnessShift", bodyMaterial.GetProceduralFloat("UndersideRoughnessShift"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralColor("UndersideOverlayColor") != bodyMaterial.GetProceduralColor("UndersideOverlayColor"))
        {
            thisMaterial.SetProceduralColor("UndersideOverlayColor", bodyMaterial.GetProceduralColor("UndersideOverlayColor"));
            rebuildTextures = true;
        }
    }

    /// <summary>
    /// Copies the ground dirt, general dirt and grunge settings, plus the water, ice, snow and moss
    /// settings. The names match on both materials, and each write raises the flag just as in the
    /// colour groups.
    /// </summary>
    public virtual void CheckSFX()
    {
        if (thisMaterial.GetProceduralFloat("GroundDirtHeight") != bodyMaterial.GetProceduralFloat("GroundDirtHeight"))
        {
            thisMaterial.SetProceduralFloat("GroundDirtHeight", bodyMaterial.GetProceduralFloat("GroundDirtHeight"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("GroundDirtLevel") != bodyMaterial.GetProceduralFloat("GroundDirtLevel"))
        {
            thisMaterial.SetProceduralFloat("GroundDirtLevel", bodyMaterial.GetProceduralFloat("GroundDirtLevel"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("GroundDirtContrast") != bodyMaterial.GetProceduralFloat("GroundDirtContrast"))
        {
            thisMaterial.SetProceduralFloat("GroundDirtContrast", bodyMaterial.GetProceduralFloat("GroundDirtContrast"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("GroundDirtRoughness") != bodyMaterial.GetProceduralFloat("GroundDirtRoughness"))
        {
            thisMaterial.SetProceduralFloat("GroundDirtRoughness", bodyMaterial.GetProceduralFloat("GroundDirtRoughness"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralColor("GroundDirtColor") != bodyMaterial.GetProceduralColor("GroundDirtColor"))
        {
            thisMaterial.SetProceduralColor("GroundDirtColor", bodyMaterial.GetProceduralColor("GroundDirtColor"));
            rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralFloat("DirtAmount") != bodyMaterial.GetProceduralFloat("DirtAmount"))
        {
            thisMaterial.SetProceduralFloat("DirtAmount", bodyMaterial.GetProceduralFloat("DirtAmount"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("DirtGrunge") != bodyMaterial.GetProceduralFloat("DirtGrunge"))
        {
            thisMaterial.SetProceduralFloat("DirtGrunge", bodyMaterial.GetProceduralFloat("DirtGrunge"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("DirtContrast") != bodyMaterial.GetProceduralFloat("DirtContrast"))
        {
            thisMaterial.SetProceduralFloat("DirtContrast", bodyMaterial.GetProceduralFloat("DirtContrast"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("DirtRoughness") != bodyMaterial.GetProceduralFloat("DirtRoughness"))
        {
            thisMaterial.SetProceduralFloat("DirtRoughness", bodyMaterial.GetProceduralFloat("DirtRoughness"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralColor("DirtColor") != bodyMaterial.GetProceduralColor("DirtColor"))
        {
            thisMaterial.SetProceduralColor("DirtColor", bodyMaterial.GetProceduralColor("DirtColor"));
            rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralFloat("GrungeAmount") != bodyMaterial.GetProceduralFloat("GrungeAmount"))
        {
            thisMaterial.SetProceduralFloat("GrungeAmount", bodyMaterial.GetProceduralFloat("GrungeAmount"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("GrungeContrast") != bodyMaterial.GetProceduralFloat("GrungeContrast"))
        {
            thisMaterial.SetProceduralFloat("GrungeContrast", bodyMaterial.GetProceduralFloat("GrungeContrast"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("GrungeRoughness") != bodyMaterial.GetProceduralFloat("GrungeRoughness"))
        {
            thisMaterial.SetProceduralFloat("GrungeRoughness", bodyMaterial.GetProceduralFloat("GrungeRoughness"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralColor("GrungeColor") != bodyMaterial.GetProceduralColor("GrungeColor"))
        {
            thisMaterial.SetProceduralColor("GrungeColor", bodyMaterial.GetProceduralColor("GrungeColor"));
            rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralFloat("SFXWaterLevel") != bodyMaterial.GetProceduralFloat("SFXWaterLevel"))
        {
            thisMaterial.SetProceduralFloat("SFXWaterLevel", bodyMaterial.GetProceduralFloat("SFXWaterLevel"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("SFXIceLevel") != bodyMaterial.GetProceduralFloat("SFXIceLevel"))
        {
            thisMaterial.SetProceduralFloat("SFXIceLevel", bodyMaterial.GetProceduralFloat("SFXIceLevel"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("SFXIceDetails") != bodyMaterial.GetProceduralFloat("SFXIceDetails"))
        {
            thisMaterial.SetProceduralFloat("SFXIceDetails", bodyMaterial.GetProceduralFloat("SFXIceDetails"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("SFXSnow") != bodyMaterial.GetProceduralFloat("SFXSnow"))
        {
            thisMaterial.SetProceduralFloat("SFXSnow", bodyMaterial.GetProceduralFloat("SFXSnow"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("SFXMoss") != bodyMaterial.GetProceduralFloat("SFXMoss"))
        {
            thisMaterial.SetProceduralFloat("SFXMoss", bodyMaterial.GetProceduralFloat("SFXMoss"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("SFXMossScale") != bodyMaterial.GetProceduralFloat("SFXMossScale"))
        {
            thisMaterial.SetProceduralFloat("SFXMossScale", bodyMaterial.GetProceduralFloat("SFXMossScale"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralColor("SFXMossColor") != bodyMaterial.GetProceduralColor("SFXMossColor"))
        {
            thisMaterial.SetProceduralColor("SFXMossColor", bodyMaterial.GetProceduralColor("SFXMossColor"));
            rebuildTextures = true;
        }
    }

    /// <summary>
    /// Runs once per frame after every Update, so all values copied by the check groups are set
    /// before one rebuild is requested. If no check found a difference, the flag stays false and
    /// nothing is regenerated.
    /// </summary>
    public virtual void LateUpdate()
    {
        if (rebuildTextures)
            RebuildTextures();
    }

    /// <summary>
    /// Asks the procedural material to regenerate its textures from the current inputs; the Unity
    /// call queues the work instead of completing it here. It dereferences thisMaterial, so outside
    /// callers must wait until Update has found it.
    /// </summary>
    public virtual void RebuildTextures()
    {
        thisMaterial.RebuildTextures();
        // Reset after the request; a later difference raises the flag again.
        rebuildTextures = false;
    }
}
