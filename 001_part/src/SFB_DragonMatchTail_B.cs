/*
 * Keeps the tail's procedural material in step with a separate body material, in play mode and in
 * the editor alike. On each Update the tail's own material is fetched once from its Renderer. When
 * both materials exist, every enabled Check group runs. A Check reads a named input from the body
 * material, compares it with the tail's input and copies it across only when they differ, raising
 * rebuildTextures. LateUpdate then regenerates the tail's textures at most once per frame, so
 * several changed inputs cost one rebuild and a frame with no change costs none.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class SFB_DragonMatchTail_B : MonoBehaviour
{
    // lock material to body
    ProceduralMaterial thisMaterial;
    /// <summary>
    /// Source of every matched value: the checks only read from it and only write to thisMaterial.
    /// While it is unassigned, Update does nothing beyond looking up thisMaterial.
    /// </summary>
    public ProceduralMaterial bodyMaterial;
    /// <summary>
    /// Each flag enables one Check group per frame, independently of the others. Turning a flag off
    /// leaves that group's tail inputs at whatever values they last held.
    /// </summary>
    public bool matchBody = true;
    public bool matchUnderside = true;
    public bool matchSFX = true;
    /// <summary>
    /// Highlight and tail-spike matching read the body material's Body* inputs rather than the
    /// tail's, so the highlight and spikes follow the body colour even when matchBody is off.
    /// </summary>
    public bool matchHighlightToBody = true;
    public bool matchTailSpikeToBody = true;

    /// <summary>
    /// Set by any Check that changed an input and cleared only by RebuildTextures. It carries the
    /// change from Update to LateUpdate, so all inputs are set first and textures are regenerated
    /// once afterwards in the same frame.
    /// </summary>
    bool rebuildTextures = false;

    public void Update()
    {
        // UnityEngine.Object's bool conversion also treats a destroyed object as false, so this
        // lookup is retried each frame until it yields a live material. It assumes a Renderer on
        // this object.
        if (!thisMaterial)
            thisMaterial = (GetComponent<Renderer>().sharedMaterial as ProceduralMaterial);

        // Both tests are needed: bodyMaterial may be unassigned, and thisMaterial stays null when
        // the tail's shared material isn't procedural.
        if (bodyMaterial && thisMaterial)
        {
            // Every group reads only from bodyMaterial and writes only to thisMaterial, so the
            // order of these calls does not change the result.
            if (matchBody)
                CheckBody();
            
            if (matchUnderside)
                CheckUnderside();
            
            if (matchSFX)
                CheckSFX();

            if (matchHighlightToBody)
                CheckHighlightToBody();

            if(matchTailSpikeToBody)
                CheckTailSpikeToBody();
        }
    }

    /// <summary>
    /// Copies the body material's seven Body* floats and its BodyOverlayColor onto the tail's
    /// Highlight* inputs with the same suffix, for instance BodyHue onto HighlightHue. Each pair is
    /// compared before writing, so an unchanged value neither writes nor triggers a rebuild. The
    /// float comparison is exact, so any difference at all counts as a change.
    /// </summary>
    public void CheckHighlightToBody()
    {
        // Example: with body BodyHue 0.3 and tail HighlightHue 0.1, the values differ, so
        // HighlightHue becomes 0.3 and a rebuild is flagged. On the next frame both are 0.3 and
        // this block is skipped.
        if (thisMaterial.GetProceduralFloat("HighlightHue") != bodyMaterial.GetProceduralFloat("BodyHue"))
        {
            thisMaterial.SetProceduralFloat("HighlightHue", bodyMaterial.GetProceduralFloat("BodyHue")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("HighlightSaturation") != bodyMaterial.GetProceduralFloat("BodySaturation"))
        {
            thisMaterial.SetProceduralFloat("HighlightSaturation", bodyMaterial.GetProceduralFloat("BodySaturation")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("HighlightLightness") != bodyMaterial.GetProceduralFloat("BodyLightness"))
        {
            thisMaterial.SetProceduralFloat("HighlightLightness", bodyMaterial.GetProceduralFloat("BodyLightness")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("HighlightContrast") != bodyMaterial.GetProceduralFloat("BodyContrast"))
        {
            thisMaterial.SetProceduralFloat("HighlightContrast", bodyMaterial.GetProceduralFloat("BodyContrast")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("HighlightOverlayAO") != bodyMaterial.GetProceduralFloat("BodyOverlayAO"))
        {
            thisMaterial.SetProceduralFloat("HighlightOverlayAO", bodyMaterial.GetProceduralFloat("BodyOverlayAO")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("HighlightOverlayBlend") != bodyMaterial.GetProceduralFloat("BodyOverlayBlend"))
        {
            thisMaterial.SetProceduralFloat("HighlightOverlayBlend", bodyMaterial.GetProceduralFloat("BodyOverlayBlend")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("HighlightRoughnessShift") != bodyMaterial.GetProceduralFloat("BodyRoughnessShift"))
        {
            thisMaterial.SetProceduralFloat("HighlightRoughnessShift", bodyMaterial.GetProceduralFloat("BodyRoughnessShift")); rebuildTextures = true;
        }

        // Colours are compared with UnityEngine.Color's == operator, which treats two colours as
        // equal when their difference is below a tiny epsilon rather than demanding exact floats.
        if (thisMaterial.GetProceduralColor("HighlightOverlayColor") != bodyMaterial.GetProceduralColor("BodyOverlayColor"))
        {
            thisMaterial.SetProceduralColor("HighlightOverlayColor", bodyMaterial.GetProceduralColor("BodyOverlayColor")); rebuildTextures = true;
        }
    }
    /// <summary>
    /// Same pattern as the highlight group, but it writes the TailSpike* inputs. Because it reads
    /// the same Body* sources, turning on both flags gives the highlight and the spikes identical
    /// colour settings.
    /// </summary>
    public void CheckTailSpikeToBody()
    {
        if (thisMaterial.GetProceduralFloat("TailSpikeHue") != bodyMaterial.GetProceduralFloat("BodyHue"))
        {
            thisMaterial.SetProceduralFloat("TailSpikeHue", bodyMaterial.GetProceduralFloat("BodyHue")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("TailSpikeSaturation") != bodyMaterial.GetProceduralFloat("BodySaturation"))
        {
            thisMaterial.SetProceduralFloat("TailSpikeSaturation", bodyMaterial.GetProceduralFloat("BodySaturation")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("TailSpikeLightness") != bodyMaterial.GetProceduralFloat("BodyLightness"))
        {
            thisMaterial.SetProceduralFloat("TailSpikeLightness", bodyMaterial.GetProceduralFloat("BodyLightness")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("TailSpikeContrast") != bodyMaterial.GetProceduralFloat("BodyContrast"))
        {
            thisMaterial.SetProceduralFloat("TailSpikeContrast", bodyMaterial.GetProceduralFloat("BodyContrast")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("TailSpikeOverlayAO") != bodyMaterial.GetProceduralFloat("BodyOverlayAO"))
        {
            thisMaterial.SetProceduralFloat("TailSpikeOverlayAO", bodyMaterial.GetProceduralFloat("BodyOverlayAO")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("TailSpikeOverlayBlend") != bodyMaterial.GetProceduralFloat("BodyOverlayBlend"))
        {
            thisMaterial.SetProceduralFloat("TailSpikeOverlayBlend", bodyMaterial.GetProceduralFloat("BodyOverlayBlend")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("TailSpikeRoughnessShift") != bodyMaterial.GetProceduralFloat("BodyRoughnessShift"))
        {
            thisMaterial.SetProceduralFloat("TailSpikeRoughnessShift", bodyMaterial.GetProceduralFloat("BodyRoughnessShift")); rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralColor("TailSpikeOverlayColor") != bodyMaterial.GetProceduralColor("BodyOverlayColor"))
        {
            thisMaterial.SetProceduralColor("TailSpikeOverlayColor", bodyMaterial.GetProceduralColor("BodyOverlayColor")); rebuildTextures = true;
        }
    }
    /// <summary>
    /// Matches inputs that carry the same name on both materials: the seven Body* floats and
    /// BodyOverlayColor. The tail's main surface therefore takes exactly the body's settings.
    /// </summary>
    public void CheckBody()
    {
        if (thisMaterial.GetProceduralFloat("BodyHue") != bodyMaterial.GetProceduralFloat("BodyHue"))
        {
            thisMaterial.SetProceduralFloat("BodyHue", bodyMaterial.GetProceduralFloat("BodyHue")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("BodySaturation") != bodyMaterial.GetProceduralFloat("BodySaturation"))
        {
            thisMaterial.SetProceduralFloat("BodySaturation", bodyMaterial.GetProceduralFloat("BodySaturation")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("BodyLightness") != bodyMaterial.GetProceduralFloat("BodyLightness"))
        {
            thisMaterial.SetProceduralFloat("BodyLightness", bodyMaterial.GetProceduralFloat("BodyLightness")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("BodyContrast") != bodyMaterial.GetProceduralFloat("BodyContrast"))
        {
            thisMaterial.SetProceduralFloat("BodyContrast", bodyMaterial.GetProceduralFloat("BodyContrast")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("BodyOverlayAO") != bodyMaterial.GetProceduralFloat("BodyOverlayAO"))
        {
            thisMaterial.SetProceduralFloat("BodyOverlayAO", bodyMaterial.GetProceduralFloat("BodyOverlayAO")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("BodyOverlayBlend") != bodyMaterial.GetProceduralFloat("BodyOverlayBlend"))
        {
            thisMaterial.SetProceduralFloat("BodyOverlayBlend", bodyMaterial.GetProceduralFloat("BodyOverlayBlend")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("BodyRoughnessShift") != bodyMaterial.GetProceduralFloat("BodyRoughnessShift"))
        {
            thisMaterial.SetProceduralFloat("BodyRoughnessShift", bodyMaterial.GetProceduralFloat("BodyRoughnessShift")); rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralColor("BodyOverlayColor") != bodyMaterial.GetProceduralColor("BodyOverlayColor"))
        {
            thisMaterial.SetProceduralColor("BodyOverlayColor", bodyMaterial.GetProceduralColor("BodyOverlayColor")); rebuildTextures = true;
        }
    }
    /// <summary>
    /// Same-name matching for the Underside* group: seven floats and UndersideOverlayColor. It is
    /// independent of the Body group, so the tail's underside follows the body material's underside
    /// even when the two surfaces differ in colour.
    /// </summary>
    public void CheckUnderside()
    {
        if (thisMaterial.GetProceduralFloat("UndersideHue") != bodyMaterial.GetProceduralFloat("UndersideHue"))
        {
            thisMaterial.SetProceduralFloat("UndersideHue", bodyMaterial.GetProceduralFloat("UndersideHue")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("UndersideSaturation") != bodyMaterial.GetProceduralFloat("UndersideSaturation"))
        {
            thisMaterial.SetProceduralFloat("UndersideSaturation", bodyMaterial.GetProceduralFloat("UndersideSaturation")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("UndersideLightness") != bodyMaterial.GetProceduralFloat("UndersideLightness"))
        {
            thisMaterial.SetProceduralFloat("UndersideLightness", bodyMaterial.GetProceduralFloat("UndersideLightness")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("UndersideContrast") != bodyMaterial.GetProceduralFloat("UndersideContrast"))
        {
            thisMaterial.SetProceduralFloat("UndersideContrast", bodyMaterial.GetProceduralFloat("UndersideContrast")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("UndersideOverlayAO") != bodyMaterial.GetProceduralFloat("UndersideOverlayAO"))
        {
            thisMaterial.SetProceduralFloat("UndersideOverlayAO", bodyMaterial.GetProceduralFloat("UndersideOverlayAO")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("UndersideOverlayBlend") != bodyMaterial.GetProceduralFloat("UndersideOverlayBlend"))
        {
            thisMaterial.SetProceduralFloat("UndersideOverlayBlend", bodyMaterial.GetProceduralFloat("UndersideOverlayBlend")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("UndersideRoughnessShift") != bodyMaterial.GetProceduralFloat("UndersideRoughnessShift"))
        {
            thisMaterial.SetProceduralFloat("UndersideRoughnessShift", bodyMaterial.GetProceduralFloat("UndersideRoughnessShift")); rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralColor("UndersideOverlayColor") != bodyMaterial.GetProceduralColor("UndersideOverlayColor"))
        {
            thisMaterial.SetProceduralColor("UndersideOverlayColor", bodyMaterial.GetProceduralColor("UndersideOverlayColor")); rebuildTextures = true;
        }
    }
    /// <summary>
    /// Copies the surface-effect inputs that share a name on both materials: four GroundDirt floats
    /// and a colour, four Dirt floats and a colour, three Grunge floats and a colour, and six SFX
    /// floats with the moss colour. All of them sit behind the single matchSFX flag, so dirt,
    /// grunge, water, ice, snow and moss cannot be matched separately without splitting this
    /// method.
    /// </summary>
    public void CheckSFX()
    {
        if (thisMaterial.GetProceduralFloat("GroundDirtHeight") != bodyMaterial.GetProceduralFloat("GroundDirtHeight"))
        {
            thisMaterial.SetProceduralFloat("GroundDirtHeight", bodyMaterial.GetProceduralFloat("GroundDirtHeight")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("GroundDirtLevel") != bodyMaterial.GetProceduralFloat("GroundDirtLevel"))
        {
            thisMaterial.SetProceduralFloat("GroundDirtLevel", bodyMaterial.GetProceduralFloat("GroundDirtLevel")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("GroundDirtContrast") != bodyMaterial.GetProceduralFloat("GroundDirtContrast"))
        {
            thisMaterial.SetProceduralFloat("GroundDirtContrast", bodyMaterial.GetProceduralFloat("GroundDirtContrast")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("GroundDirtRoughness") != bodyMaterial.GetProceduralFloat("GroundDirtRoughness"))
        {
            thisMaterial.SetProceduralFloat("GroundDirtRoughness", bodyMaterial.GetProceduralFloat("GroundDirtRoughness")); rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralColor("GroundDirtColor") != bodyMaterial.GetProceduralColor("GroundDirtColor"))
        {
            thisMaterial.SetProceduralColor("GroundDirtColor", bodyMaterial.GetProceduralColor("GroundDirtColor")); rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralFloat("DirtAmount") != bodyMaterial.GetProceduralFloat("DirtAmount"))
        {
            thisMaterial.SetProceduralFloat("DirtAmount", bodyMaterial.GetProceduralFloat("DirtAmount")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("DirtGrunge") != bodyMaterial.GetProceduralFloat("DirtGrunge"))
        {
            thisMaterial.SetProceduralFloat("DirtGrunge", bodyMaterial.GetProceduralFloat("DirtGrunge")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("DirtContrast") != bodyMaterial.GetProceduralFloat("DirtContrast"))
        {
            thisMaterial.SetProceduralFloat("DirtContrast", bodyMaterial.GetProceduralFloat("DirtContrast")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("DirtRoughness") != bodyMaterial.GetProceduralFloat("DirtRoughness"))
        {
            thisMaterial.SetProceduralFloat("DirtRoughness", bodyMaterial.GetProceduralFloat("DirtRoughness")); rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralColor("DirtColor") != bodyMaterial.GetProceduralColor("DirtColor"))
        {
            thisMaterial.SetProceduralColor("DirtColor", bodyMaterial.GetProceduralColor("DirtColor")); rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralFloat("GrungeAmount") != bodyMaterial.GetProceduralFloat("GrungeAmount"))
        {
            thisMaterial.SetProceduralFloat("GrungeAmount", bodyMaterial.GetProceduralFloat("GrungeAmount")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("GrungeContrast") != bodyMaterial.GetProceduralFloat("GrungeContrast"))
        {
            thisMaterial.SetProceduralFloat("GrungeContrast", bodyMaterial.GetProceduralFloat("GrungeContrast")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("GrungeRoughness") != bodyMaterial.GetProceduralFloat("GrungeRoughness"))
        {
            thisMaterial.SetProceduralFloat("GrungeRoughness", bodyMaterial.GetProceduralFloat("GrungeRoughness")); rebuildTextures = true;
        }

        if (thisMaterial.GetProceduralColor("GrungeColor") != bodyMaterial.GetProceduralColor("GrungeColor"))
        {
            thisMaterial.SetProceduralColor("GrungeColor", bodyMaterial.GetProceduralColor("GrungeColor")); rebuildTextures = true;
        }


        // Water, ice, snow and moss follow the same compare-then-copy rule, so an effect painted
        // on the body spreads to the tail on the next frame.
        if (thisMaterial.GetProceduralFloat("SFXWaterLevel") != bodyMaterial.GetProceduralFloat("SFXWaterLevel"))
        {
            thisMaterial.SetProceduralFloat("SFXWaterLevel", bodyMaterial.GetProceduralFloat("SFXWaterLevel")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("SFXIceLevel") != bodyMaterial.GetProceduralFloat("SFXIceLevel"))
        {
            thisMaterial.SetProceduralFloat("SFXIceLevel", bodyMaterial.GetProceduralFloat("SFXIceLevel")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("SFXIceDetails") != bodyMaterial.GetProceduralFloat("SFXIceDetails"))
        {
            thisMaterial.SetProceduralFloat("SFXIceDetails", bodyMaterial.GetProceduralFloat("SFXIceDetails")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("SFXSnow") != bodyMaterial.GetProceduralFloat("SFXSnow"))
        {
            thisMaterial.SetProceduralFloat("SFXSnow", bodyMaterial.GetProceduralFloat("SFXSnow")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("SFXMoss") != bodyMaterial.GetProceduralFloat("SFXMoss"))
        {
            thisMaterial.SetProceduralFloat("SFXMoss", bodyMaterial.GetProceduralFloat("SFXMoss")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("SFXMossScale") != bodyMaterial.GetProceduralFloat("SFXMossScale"))
        {
            thisMaterial.SetProceduralFloat("SFXMossScale", bodyMaterial.GetProceduralFloat("SFXMossScale")); rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralColor("SFXMossColor") != bodyMaterial.GetProceduralColor("SFXMossColor"))
        {
            thisMaterial.SetProceduralColor("SFXMossColor", bodyMaterial.GetProceduralColor("SFXMossColor")); rebuildTextures = true;
        }
    }

    /// <summary>
    /// Runs after every Update of the frame, so all inputs changed by this frame's checks go into a
    /// single rebuild. A flag raised in one frame is consumed within that same frame.
    /// </summary>
    public void LateUpdate()
    {
        if (rebuildTextures)
            RebuildTextures();
    }
    /// <summary>
    /// Requires thisMaterial to be set, which holds whenever LateUpdate calls it because only a
    /// Check can raise the flag. Clearing the flag afterwards stops further rebuilds until a Check
    /// changes something again.
    /// </summary>
    public void RebuildTextures()
    {
        // ProceduralMaterial.RebuildTextures queues an asynchronous regeneration of the changed
        // textures, so the new look may appear a frame or more later.
        thisMaterial.RebuildTextures();
        rebuildTextures = false;
    }
}
