/*
 * Copies a set of procedural texture inputs from a body material onto the head object's own
 * procedural material, and regenerates the head's textures only when at least one input actually
 * changed. Each frame, Update finds the head material and runs each check routine whose flag is
 * on. Each check compares a head input with a body input and writes the body value over it when
 * they differ. Any write raises a shared dirty flag, and LateUpdate turns that flag into a single
 * RebuildTextures call. The class also runs in the editor, so inspector edits to the body carry
 * over without entering play mode.
 */
using System;
using UnityEngine;

/// <summary>
/// With ExecuteInEditMode, Update and LateUpdate also run while editing the scene, so any edit to
/// the body material's inputs reaches the head as soon as the editor updates.
/// </summary>
[Serializable]
[ExecuteInEditMode]
public class SFB_DragonMatchHead_A : MonoBehaviour
{

    // Members

    ProceduralMaterial thisMaterial;
    /// <summary>
    /// Source material that every check reads from; it is never written. Until it is assigned,
    /// Update does no matching at all.
    /// </summary>
    public ProceduralMaterial bodyMaterial;

    /// <summary>
    /// Turns on CheckBody, which copies the eight Body colour and overlay inputs onto the
    /// same-named head inputs.
    /// </summary>
    public bool matchBody;
    /// <summary>
    /// Turns on CheckUnderside, which copies the eight Underside inputs name-for-name.
    /// </summary>
    public bool matchUnderside;
    /// <summary>
    /// Turns on CheckSFX, which copies the dirt, grunge, water, ice, snow and moss inputs
    /// name-for-name.
    /// </summary>
    public bool matchSFX;
    /// <summary>
    /// Unlike the name-for-name checks, this one fills the head's Ridges inputs from the body's
    /// Body inputs, so the ridges take the main body colour.
    /// </summary>
    public bool matchRidgesToBody;
    /// <summary>
    /// Like the ridges flag, this one maps the body's Body inputs onto the head's ArmoredSkin
    /// inputs rather than copying same-named values.
    /// </summary>
    public bool matchArmoredSkinToBody;
    /// <summary>
    /// Dirty flag shared by all check methods. Any of them can set it, and only RebuildTextures
    /// clears it, so several changes in one frame still cost only one rebuild. It is private, so it
    /// is not saved with the component.
    /// </summary>
    private bool rebuildTextures;


    // Functions

    public SFB_DragonMatchHead_A()
    {
        // Every match option starts enabled. These constructor values are what a newly added
        // component begins with; values saved on an existing component take their place when it
        // loads.
        matchBody = true;
        matchUnderside = true;
        matchSFX = true;
        matchRidgesToBody = true;
        matchArmoredSkinToBody = true;
    }

    /// <summary>
    /// Called every frame, in the editor as well as in play mode. This is the only method that
    /// calls the check methods.
    /// </summary>
    public virtual void Update()
    {
        // Reads the shared material of the Renderer on the same GameObject, so that Renderer must
        // exist. The `as` cast yields null when the material is not procedural, and then the
        // lookup runs again next frame. Because sharedMaterial is the material asset itself,
        // writes reach every renderer that uses it.
        if (!thisMaterial) thisMaterial = gameObject.GetComponent<Renderer>().sharedMaterial as ProceduralMaterial;
        // Uses Unity's object truth test, so a material that is unassigned or destroyed counts as
        // false and the frame is skipped.
        if ((bodyMaterial) && (thisMaterial))
        {
            // The checks write only to the head material and read only from bodyMaterial, so their
            // order does not affect the result.
            if (matchBody) CheckBody();
            if (matchUnderside) CheckUnderside();
            if (matchSFX) CheckSFX();

            // These two run after CheckBody, but they read the Body values from bodyMaterial
            // rather than from the head, so a body colour change reaches the ridges in the same
            // frame.
            if (matchRidgesToBody) CheckRidgesToBody();
            if (matchArmoredSkinToBody) CheckArmoredSkinToBody();
        }
    }

    /// <summary>
    /// Maps the body's Body hue, saturation, lightness, contrast, overlay AO, overlay blend,
    /// roughness shift and overlay colour onto the head's matching Ridges inputs.
    /// </summary>
    public virtual void CheckRidgesToBody()
    {
        // Each input is written only when it differs, so an unchanged body raises no dirty flag
        // and causes no rebuild. For example, if body BodyHue is 0.3 and head RidgesHue is 0.25,
        // RidgesHue becomes 0.3 and the flag is set; next frame both read 0.3 and nothing happens.
        // The float test is exact, so even a tiny difference triggers a copy.
        if (thisMaterial.GetProceduralFloat("RidgesHue") != bodyMaterial.GetProceduralFloat("BodyHue"))
        {
            thisMaterial.SetProceduralFloat("RidgesHue", bodyMaterial.GetProceduralFloat("BodyHue"));
            rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralFloat("RidgesSaturation") != bodyMaterial.GetProceduralFloat("BodySaturation"))
        {
            thisMaterial.SetProceduralFloat("RidgesSaturation", bodyMaterial.GetProceduralFloat("BodySaturation"));
            rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralFloat("RidgesLightness") != bodyMaterial.GetProceduralFloat("BodyLightness"))
        {
            thisMaterial.SetProceduralFloat("RidgesLightness", bodyMaterial.GetProceduralFloat("BodyLightness"));
            rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralFloat("RidgesContrast") != bodyMaterial.GetProceduralFloat("BodyContrast"))
        {
            thisMaterial.SetProceduralFloat("RidgesContrast", bodyMaterial.GetProceduralFloat("BodyContrast"));
            rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralFloat("RidgesOverlayAO") != bodyMaterial.GetProceduralFloat("BodyOverlayAO"))
        {
            thisMaterial.SetProceduralFloat("RidgesOverlayAO", bodyMaterial.GetProceduralFloat("BodyOverlayAO"));
            rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralFloat("RidgesOverlayBlend") != bodyMaterial.GetProceduralFloat("BodyOverlayBlend"))
        {
            thisMaterial.SetProceduralFloat("RidgesOverlayBlend", bodyMaterial.GetProceduralFloat("BodyOverlayBlend"));
            rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralFloat("RidgesRoughnessShift") != bodyMaterial.GetProceduralFloat("BodyRoughnessShift"))
        {
            thisMaterial.SetProceduralFloat("RidgesRoughnessShift", bodyMaterial.GetProceduralFloat("BodyRoughnessShift"));
            rebuildTextures = true;
        }

        // Colour inputs use the Color inequality operator in place of the float test, and
        // otherwise follow the same copy-and-flag pattern.
        if (thisMaterial.GetProceduralColor("RidgesOverlayColor") != bodyMaterial.GetProceduralColor("BodyOverlayColor"))
        {
            thisMaterial.SetProceduralColor("RidgesOverlayColor", bodyMaterial.GetProceduralColor("BodyOverlayColor"));
            rebuildTextures = true;
        }
    }

    /// <summary>
    /// Same mapping as CheckRidgesToBody, but the targets are the head's ArmoredSkin inputs. Both
    /// methods read the same body values, so with both enabled the ridges and armored skin end up
    /// equal to each other.
    /// </summary>
    public virtual void CheckArmoredSkinToBody()
    {
        // A difference here copies BodyHue into ArmoredSkinHue and marks the textures dirty; equal
        // values leave the material untouched.
        if (thisMaterial.GetProceduralFloat("ArmoredSkinHue") != bodyMaterial.GetProceduralFloat("BodyHue"))
        {
            thisMaterial.SetProceduralFloat("ArmoredSkinHue", bodyMaterial.GetProceduralFloat("BodyHue"));
            rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralFloat("ArmoredSkinSaturation") != bodyMaterial.GetProceduralFloat("BodySaturation"))
        {
            thisMaterial.SetProceduralFloat("ArmoredSkinSaturation", bodyMaterial.GetProceduralFloat("BodySaturation"));
            rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralFloat("ArmoredSkinLightness") != bodyMaterial.GetProceduralFloat("BodyLightness"))
        {
            thisMaterial.SetProceduralFloat("ArmoredSkinLightness", bodyMaterial.GetProceduralFloat("BodyLightness"));
            rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralFloat("ArmoredSkinContrast") != bodyMaterial.GetProceduralFloat("BodyContrast"))
        {
            thisMaterial.SetProceduralFloat("ArmoredSkinContrast", bodyMaterial.GetProceduralFloat("BodyContrast"));
            rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralFloat("ArmoredSkinOverlayAO") != bodyMaterial.GetProceduralFloat("BodyOverlayAO"))
        {
            thisMaterial.SetProceduralFloat("ArmoredSkinOverlayAO", bodyMaterial.GetProceduralFloat("BodyOverlayAO"));
            rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralFloat("ArmoredSkinOverlayBlend") != bodyMaterial.GetProceduralFloat("BodyOverlayBlend"))
        {
            thisMaterial.SetProceduralFloat("ArmoredSkinOverlayBlend", bodyMaterial.GetProceduralFloat("BodyOverlayBlend"));
            rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralFloat("ArmoredSkinRoughnessShift") != bodyMaterial.GetProceduralFloat("BodyRoughnessShift"))
        {
            thisMaterial.SetProceduralFloat("ArmoredSkinRoughnessShift", bodyMaterial.GetProceduralFloat("BodyRoughnessShift"));
            rebuildTextures = true;
        }
        // Overlay colour is the last of the eight ArmoredSkin inputs, matching the set and order
        // used for the ridges.
        if (thisMaterial.GetProceduralColor("ArmoredSkinOverlayColor") != bodyMaterial.GetProceduralColor("BodyOverlayColor"))
        {
            thisMaterial.SetProceduralColor("ArmoredSkinOverlayColor", bodyMaterial.GetProceduralColor("BodyOverlayColor"));
            rebuildTextures = true;
        }
    }

    /// <summary>
    /// Copies each Body input to the head input of the same name, so both materials must expose
    /// these names.
    /// </summary>
    public virtual void CheckBody()
    {
        // Same compare-then-write step as the ridge checks, here with identical names on both
        // sides.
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
        // Overlay colour closes the Body group, so the head's body area picks up the same colour,
        // overlay and roughness settings as the body.
        if (thisMaterial.GetProceduralColor("BodyOverlayColor") != bodyMaterial.GetProceduralColor("BodyOverlayColor"))
        {
            thisMaterial.SetProceduralColor("BodyOverlayColor", bodyMaterial.GetProceduralColor("BodyOverlayColor"));
            rebuildTextures = true;
        }
    }


    /// <summary>
    /// Name-for-name copy of the Underside inputs. It is independent of CheckBody, so one region
    /// can stay synced while the other is free to differ.
    /// </summary>
    public virtual void CheckUnderside()
    {
        // When the underside hue differs, the body value overwrites the head value and the
        // textures are marked dirty.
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

        // The underside overlay colour finishes this group; any change made here is rebuilt
        // together with changes from the other checks in the same LateUpdate.
        if (thisMaterial.GetProceduralColor("UndersideOverlayColor") != bodyMaterial.GetProceduralColor("UndersideOverlayColor"))
        {
            thisMaterial.SetProceduralColor("UndersideOverlayColor", bodyMaterial.GetProceduralColor("UndersideOverlayColor"));
            rebuildTextures = true;
        }
    }

    /// <summary>
    /// Covers twenty-one effect inputs in four runs: ground dirt, surface dirt, grunge, then the
    /// water, ice, snow and moss effects. Each is a name-for-name copy.
    /// </summary>
    public virtual void CheckSFX()
    {
        // The ground dirt inputs come first; each one uses the same compare-then-write pattern as
        // the colour groups.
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
        // The surface dirt inputs are distinct from the GroundDirt ones above, so each set is
        // compared and copied on its own.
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
        // The grunge inputs follow the same pattern: amount, contrast, roughness and then colour.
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
        // Weather effect levels follow. Copying them keeps water, ice, snow and moss on the head
        // at the same strength as on the body.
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

        // The moss colour is the last input copied; after this every enabled group has been
        // compared and the dirty flag shows whether anything changed this frame.
        if (thisMaterial.GetProceduralColor("SFXMossColor") != bodyMaterial.GetProceduralColor("SFXMossColor"))
        {
            thisMaterial.SetProceduralColor("SFXMossColor", bodyMaterial.GetProceduralColor("SFXMossColor"));
            rebuildTextures = true;
        }
    }

    /// <summary>
    /// LateUpdate runs after every Update in the frame, so every input written in this frame is in
    /// place before the rebuild.
    /// </summary>
    public virtual void LateUpdate()
    {
        // With no changes, the costly regeneration is skipped entirely.
        if (rebuildTextures) RebuildTextures();
    }

    /// <summary>
    /// Public, so it can also be called directly to force a regeneration; it uses thisMaterial,
    /// which must already have been found by Update.
    /// </summary>
    public virtual void RebuildTextures()
    {
        // Regenerates the head material's textures from its current input values; the new values
        // have no visible effect until this runs.
        thisMaterial.RebuildTextures();
        // Cleared after the rebuild, so changes made later in this frame or in the next one set
        // the flag again and start a fresh rebuild.
        rebuildTextures = false;
    }
}
