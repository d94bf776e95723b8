/*
 * Keeps the procedural material on this object's renderer in step with a body material and,
 * optionally, a fin material, then regenerates its textures only when something was actually
 * copied. Every frame Update caches the renderer's shared material if it isn't held yet and, when
 * both it and the body material exist, runs each enabled Check method. Each Check method reads
 * named parameters from both materials, writes the source value wherever they differ, and raises
 * the shared rebuildTextures flag. LateUpdate, which Unity runs after every Update of the frame,
 * turns that flag into a single RebuildTextures call and clears it, so many copied parameters cost
 * only one texture rebuild.
 */
using System;
using UnityEngine;

/// <summary>
/// ExecuteInEditMode makes Unity call Update and LateUpdate in the editor as well, so edits to the
/// body material in the Inspector are mirrored onto this object without entering Play mode.
/// </summary>
[Serializable]
[ExecuteInEditMode]
public class SFB_DragonMatchHead_C : MonoBehaviour
{
    /// <summary>
    /// Procedural material of this object's own renderer, filled lazily in Update rather than
    /// assigned in the Inspector; it is the only material this class ever writes to.
    /// </summary>
    private ProceduralMaterial thisMaterial;
    /// <summary>
    /// Source for the Body, Underside and SFX parameter groups; while it is unassigned Update
    /// copies nothing at all, the fin group included.
    /// </summary>
    public ProceduralMaterial bodyMaterial;
    /// <summary>
    /// Source for the Fins parameter group only; it is read by CheckFinsToBackFins and never
    /// written.
    /// </summary>
    public ProceduralMaterial finMaterial;
    /// <summary>
    /// Each match flag turns one Check method on or off in Update; clearing a flag stops further
    /// copying for that group but leaves values already copied in place.
    /// </summary>
    public bool matchBody = true;
    public bool matchUnderside = true;
    public bool matchSFX = true;
    public bool matchFinsToBackFins = true;
    /// <summary>
    /// Set by any Check method that wrote a value and cleared by RebuildTextures, it carries the
    /// rebuild request from this frame's Update to the same frame's LateUpdate.
    /// </summary>
    private bool rebuildTextures;

    /// <summary>
    /// The order of the Check calls doesn't change the result, because the four groups use distinct
    /// parameter names and each only raises the same flag.
    /// </summary>
    public virtual void Update()
    {
        // Unity's object test treats a destroyed material like null; if the shared material isn't
        // a ProceduralMaterial the cast yields null, nothing is copied, and the lookup is simply
        // tried again next frame.
        if (!thisMaterial)
            thisMaterial = GetComponent<Renderer>().sharedMaterial as ProceduralMaterial;
        // Both materials must exist before any Check method runs, because the Check methods use
        // thisMaterial without testing it and three of them read bodyMaterial.
        if (bodyMaterial && thisMaterial)
        {
            if (matchBody)
                CheckBody();
            if (matchUnderside) CheckUnderside();
            if (matchSFX) CheckSFX();
            // The fin group also needs finMaterial, but it sits inside the body check, so with no
            // body material assigned the fins aren't matched either.
            if (matchFinsToBackFins && finMaterial) CheckFinsToBackFins();
        }
    }

    /// <summary>
    /// Copies the Fins group from finMaterial into the same-named parameters here, one parameter at
    /// a time; the caller must guarantee both materials are non-null, as Update does.
    /// </summary>
    public virtual void CheckFinsToBackFins()
    {
        // Every parameter follows the same pattern of compare, copy on any difference, then flag a
        // rebuild. For example, if finMaterial's FinsHue is 0.4 and this one's is 0.35, the value
        // becomes 0.4 and the flag is set; on the next frame both read 0.4 and nothing is written,
        // so an unchanged source never triggers a rebuild.
        if (thisMaterial.GetProceduralFloat("FinsHue") != finMaterial.GetProceduralFloat("FinsHue"))
        {
            thisMaterial.SetProceduralFloat("FinsHue", finMaterial.GetProceduralFloat("FinsHue"));
            rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralFloat("FinsSaturation") != finMaterial.GetProceduralFloat("FinsSaturation"))
        {
            thisMaterial.SetProceduralFloat("FinsSaturation", finMaterial.GetProceduralFloat("FinsSaturation"));
            rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralFloat("FinsLightness") != finMaterial.GetProceduralFloat("FinsLightness"))
        {
            thisMaterial.SetProceduralFloat("FinsLightness", finMaterial.GetProceduralFloat("FinsLightness"));
            rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralFloat("FinsContrast") != finMaterial.GetProceduralFloat("FinsContrast"))
        {
            thisMaterial.SetProceduralFloat("FinsContrast", finMaterial.GetProceduralFloat("FinsContrast"));
            rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralFloat("FinsOverlayAO") != finMaterial.GetProceduralFloat("FinsOverlayAO"))
        {
            thisMaterial.SetProceduralFloat("FinsOverlayAO", finMaterial.GetProceduralFloat("FinsOverlayAO"));
            rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralFloat("FinsOverlayBlend") != finMaterial.GetProceduralFloat("FinsOverlayBlend"))
        {
            thisMaterial.SetProceduralFloat("FinsOverlayBlend", finMaterial.GetProceduralFloat("FinsOverlayBlend"));
            rebuildTextures = true;
        }

        // Floats are compared exactly, so even a tiny difference in the source counts as a change
        // and is copied.
        if (thisMaterial.GetProceduralFloat("FinsRoughnessShift") != finMaterial.GetProceduralFloat("FinsRoughnessShift")
        )
        {
            thisMaterial.SetProceduralFloat("FinsRoughnessShift",
                finMaterial.GetProceduralFloat("FinsRoughnessShift"));
            rebuildTextures = true;
        }

        // Colours are compared with Color's inequality operator and, when they differ, the source
        // colour is copied with all four channels at once.
        if (thisMaterial.GetProceduralColor("FinsOverlayColor") != finMaterial.GetProceduralColor("FinsOverlayColor"))
        {
            thisMaterial.SetProceduralColor("FinsOverlayColor", finMaterial.GetProceduralColor("FinsOverlayColor"));
            rebuildTextures = true;
        }
    }

    /// <summary>
    /// Body group, taken from bodyMaterial with the same compare-and-copy pattern; no value is
    /// scaled or converted, so this material ends up with exactly the body's numbers.
    /// </summary>
    public virtual void CheckBody()
    {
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

        if (thisMaterial.GetProceduralFloat("BodyRoughnessShift") !=
            bodyMaterial.GetProceduralFloat("BodyRoughnessShift"))
        {
            thisMaterial.SetProceduralFloat("BodyRoughnessShift",
                bodyMaterial.GetProceduralFloat("BodyRoughnessShift"));
            rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralColor("BodyOverlayColor") != bodyMaterial.GetProceduralColor("BodyOverlayColor"))
        {
            thisMaterial.SetProceduralColor("BodyOverlayColor", bodyMaterial.GetProceduralColor("BodyOverlayColor"));
            rebuildTextures = true;
        }
    }

    /// <summary>
    /// Underside group, also taken from bodyMaterial; it runs only while matchUnderside is on and
    /// doesn't depend on CheckBody, so the two colour groups can be matched independently.
    /// </summary>
    public virtual void CheckUnderside()
    {
        if (thisMaterial.GetProceduralFloat("UndersideHue") != bodyMaterial.GetProceduralFloat("UndersideHue"))
        {
            thisMaterial.SetProceduralFloat("UndersideHue", bodyMaterial.GetProceduralFloat("UndersideHue"));
            rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralFloat("UndersideSaturation") !=
            bodyMaterial.GetProceduralFloat("UndersideSaturation"))
        {
            thisMaterial.SetProceduralFloat("UndersideSaturation",
                bodyMaterial.GetProceduralFloat("UndersideSaturation"));
            rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralFloat("UndersideLightness") !=
            bodyMaterial.GetProceduralFloat("UndersideLightness"))
        {
            thisMaterial.SetProceduralFloat("UndersideLightness",
                bodyMaterial.GetProceduralFloat("UndersideLightness"));
            rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralFloat("UndersideContrast") != bodyMaterial.GetProceduralFloat("UndersideContrast")
        )
        {
            thisMaterial.SetProceduralFloat("UndersideContrast", bodyMaterial.GetProceduralFloat("UndersideContrast"));
            rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralFloat("UndersideOverlayAO") !=
            bodyMaterial.GetProceduralFloat("UndersideOverlayAO"))
        {
            thisMaterial.SetProceduralFloat("UndersideOverlayAO", bodyMaterial.GetProceduralFloat("UndersideOverlayAO")
            );
            rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralFloat("UndersideOverlayBlend") !=
            bodyMaterial.GetProceduralFloat("UndersideOverlayBlend"))
        {
            thisMaterial.SetProceduralFloat("UndersideOverlayBlend",
                bodyMaterial.GetProceduralFloat("UndersideOverlayBlend"));
            rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralFloat("UndersideRoughnessShift") !=
            bodyMaterial.GetProceduralFloat("UndersideRoughnessShift"))
        {
            thisMaterial.SetProceduralFloat("UndersideRoughnessShift",
                bodyMaterial.GetProceduralFloat("UndersideRoughnessShift"));
            rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralColor("UndersideOverlayColor") !=
            bodyMaterial.GetProceduralColor("UndersideOverlayColor"))
        {
            thisMaterial.SetProceduralColor("UndersideOverlayColor",
                bodyMaterial.GetProceduralColor("UndersideOverlayColor"));
            rebuildTextures = true;
        }
    }

    /// <summary>
    /// Copies the weathering group (ground dirt, dirt, grunge, water, ice, snow and moss) from
    /// bodyMaterial; the saddle script copies the same list of parameters, so all the parts can
    /// share one weathering state.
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

        if (thisMaterial.GetProceduralFloat("GroundDirtContrast") !=
            bodyMaterial.GetProceduralFloat("GroundDirtContrast"))
        {
            thisMaterial.SetProceduralFloat("GroundDirtContrast", bodyMaterial.GetProceduralFloat("GroundDirtContrast")
            );
            rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralFloat("GroundDirtRoughness") !=
            bodyMaterial.GetProceduralFloat("GroundDirtRoughness"))
        {
            thisMaterial.SetProceduralFloat("GroundDirtRoughness",
                bodyMaterial.GetProceduralFloat("GroundDirtRoughness"));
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

        // The SFX-prefixed values follow the same pattern; a write here only marks the material,
        // and its textures don't change until LateUpdate calls RebuildTextures.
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
    /// Because Unity runs this after every Update in the frame, all the parameters copied this
    /// frame are regenerated by one call instead of one call per parameter.
    /// </summary>
    public virtual void LateUpdate()
    {
        if (rebuildTextures)
            RebuildTextures();
    }

    /// <summary>
    /// Regenerates this material's textures from its current parameter values, then clears the flag
    /// so that later frames rebuild only if something changes again. It is public, so it can be
    /// called directly, but thisMaterial must already be cached when it is.
    /// </summary>
    public virtual void RebuildTextures()
    {
        thisMaterial.RebuildTextures();
        // Because the flag is cleared after the rebuild call rather than before it, an exception
        // thrown by that call leaves the flag set, and the rebuild is tried again on the next
        // frame.
        rebuildTextures = false;
    }

    public virtual void Main()
    {
    }
}
