/*
 * Keeps the spike material's procedural inputs equal to those of an assigned body material. Each
 * frame, Update finds this renderer's shared procedural material. When both materials exist,
 * CheckSpikesToBody copies the body's Body-named inputs into the matching Spikes-named inputs, and
 * CheckSFX copies the dirt, grunge and weather inputs, which carry the same names on both
 * materials. Every copy sets the shared rebuildTextures flag. LateUpdate, which Unity runs after
 * all Update calls of the frame, turns that flag into one texture rebuild, and ExecuteInEditMode
 * makes the same cycle run while the scene is edited.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class SFB_DragonMatchSpikes : MonoBehaviour
{
    /// <summary>
    /// Private and not serialized, so it starts null after each load and is found lazily in Update.
    /// It is the renderer's shared material, so changes reach every renderer using that material
    /// asset.
    /// </summary>
    ProceduralMaterial thisMaterial;
    /// <summary>
    /// Source of every copied value and only ever read. Nothing happens until it is assigned in the
    /// inspector.
    /// </summary>
    public ProceduralMaterial bodyMaterial;
    /// <summary>
    /// Each switch gates one check group. Turning one off leaves the values already copied in place
    /// rather than reverting them.
    /// </summary>
    public bool matchSFX = true;
    public bool matchSpikesToBody = true;

    /// <summary>
    /// Dirty flag shared by the check methods and LateUpdate. It is set on any copied value and
    /// cleared only by RebuildTextures, so several changes in one frame cost one rebuild.
    /// </summary>
    bool rebuildTextures = false;

    public virtual void Update()
    {
        // Unity's bool conversion treats a destroyed material like null. If the shared material is
        // not procedural, the as-cast yields null, so the lookup repeats each frame and the checks
        // stay skipped.
        if (!thisMaterial)
        {
            thisMaterial = GetComponent<Renderer>().sharedMaterial as ProceduralMaterial;
        }

        // Both must be present because the check methods read one and write the other without null
        // tests of their own.
        if (bodyMaterial && thisMaterial)
        {
            //Conditionally match textures
            if(matchSpikesToBody)
                CheckSpikesToBody();

            if(matchSFX)
                CheckSFX();
        }
    }

    /// <summary>
    /// Maps each Body-named input of the body material onto the Spikes-named input of this
    /// material, e.g. BodyHue to SpikesHue. Each value is written only when it differs. If BodyHue
    /// is 0.3 and SpikesHue is 0.25, SpikesHue becomes 0.3 and the flag is set. On the next frame
    /// both read 0.3, so nothing is written and no rebuild follows.
    /// </summary>
    public virtual void CheckSpikesToBody()
    {
        // Floats are compared exactly, so any difference at all triggers a copy.
        if (thisMaterial.GetProceduralFloat("SpikesHue") != bodyMaterial.GetProceduralFloat("BodyHue"))
        {
            thisMaterial.SetProceduralFloat("SpikesHue", bodyMaterial.GetProceduralFloat("BodyHue"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("SpikesSaturation") != bodyMaterial.GetProceduralFloat("BodySaturation"))
        {
            thisMaterial.SetProceduralFloat("SpikesSaturation", bodyMaterial.GetProceduralFloat("BodySaturation"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("SpikesLightness") != bodyMaterial.GetProceduralFloat("BodyLightness"))
        {
            thisMaterial.SetProceduralFloat("SpikesLightness", bodyMaterial.GetProceduralFloat("BodyLightness"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("SpikesContrast") != bodyMaterial.GetProceduralFloat("BodyContrast"))
        {
            thisMaterial.SetProceduralFloat("SpikesContrast", bodyMaterial.GetProceduralFloat("BodyContrast"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("SpikesOverlayAO") != bodyMaterial.GetProceduralFloat("BodyOverlayAO"))
        {
            thisMaterial.SetProceduralFloat("SpikesOverlayAO", bodyMaterial.GetProceduralFloat("BodyOverlayAO"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("SpikesOverlayBlend") != bodyMaterial.GetProceduralFloat("BodyOverlayBlend"))
        {
            thisMaterial.SetProceduralFloat("SpikesOverlayBlend", bodyMaterial.GetProceduralFloat("BodyOverlayBlend"));
            rebuildTextures = true;
        }
        if (thisMaterial.GetProceduralFloat("SpikesRoughnessShift") != bodyMaterial.GetProceduralFloat("BodyRoughnessShift"))
        {
            thisMaterial.SetProceduralFloat("SpikesRoughnessShift", bodyMaterial.GetProceduralFloat("BodyRoughnessShift"));
            rebuildTextures = true;
        }
        // Unity's Color equality allows a small tolerance, so a colour that differs only slightly
        // is left as it is.
        if (thisMaterial.GetProceduralColor("SpikesOverlayColor") != bodyMaterial.GetProceduralColor("BodyOverlayColor"))
        {
            thisMaterial.SetProceduralColor("SpikesOverlayColor", bodyMaterial.GetProceduralColor("BodyOverlayColor"));
            rebuildTextures = true;
        }
    }

    /// <summary>
    /// Copies the ground dirt, dirt, grunge and weather-effect inputs under the same names on both
    /// materials, with the same compare-then-write rule as CheckSpikesToBody. Both materials must
    /// expose these inputs.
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
    /// Runs after every Update of the frame, so all values copied this frame are in place before
    /// one rebuild is requested.
    /// </summary>
    public virtual void LateUpdate()
    {
        if (rebuildTextures)
            RebuildTextures();
    }

    /// <summary>
    /// Regenerates the textures from the newly set inputs; ProceduralMaterial.RebuildTextures
    /// queues the work rather than finishing it in this call. It is public, but it needs
    /// thisMaterial to be resolved first.
    /// </summary>
    public virtual void RebuildTextures()
    {
        thisMaterial.RebuildTextures();
        // Cleared after the request, so later LateUpdate calls do nothing until a check finds a
        // new difference.
        rebuildTextures = false;
    }
}
