/*
 * Keeps this object's procedural material in step with a body material for the weathering
 * parameters alone: ground dirt, dirt, grunge, water, ice, snow and moss. Update caches the
 * renderer's shared material and, when a body material is set and matchSFX is on, calls CheckSFX,
 * which copies every value that differs and raises the rebuildTextures flag. LateUpdate then
 * regenerates the textures once for the whole frame and clears the flag, the same
 * Update-then-LateUpdate handshake the head script uses.
 */
using System;
using UnityEngine;

/// <summary>
/// ExecuteInEditMode makes Unity run Update and LateUpdate in the editor too, so the saddle follows
/// the body's weathering settings outside Play mode.
/// </summary>
[Serializable]
[ExecuteInEditMode]
public class SFB_DragonMatchSaddle : MonoBehaviour
{
    /// <summary>
    /// Lazily cached material of this renderer and the only one written. Unlike the head script,
    /// CheckSFX tests this field itself, so Update can call CheckSFX before the material has been
    /// found.
    /// </summary>
    private ProceduralMaterial thisMaterial;
    /// <summary>
    /// The only source of values; while it is unassigned nothing is copied or rebuilt.
    /// </summary>
    public ProceduralMaterial bodyMaterial;
    public bool matchSFX = true;
    /// <summary>
    /// Raised by CheckSFX whenever a value is written, and cleared only by RebuildTextures.
    /// </summary>
    private bool rebuildTextures;

    public virtual void Update()
    {
        // A renderer whose shared material isn't procedural gives null from the cast, and the
        // lookup is then repeated every frame.
        if (!thisMaterial)
            thisMaterial = GetComponent<Renderer>().sharedMaterial as ProceduralMaterial;
        // Only the body material is tested here; the test on thisMaterial is made inside CheckSFX.
        if (bodyMaterial && matchSFX)
            CheckSFX();
    }

    public virtual void CheckSFX()
    {
        // Without a procedural material on the renderer the whole method is skipped and the flag
        // keeps whatever value it had.
        if (thisMaterial)
        {
            // Each value is compared exactly and copied when it differs. For example, if the
            // body's GroundDirtHeight is 0.2 and the saddle's is 0.5, the saddle's becomes 0.2 and
            // a rebuild is flagged; once the two are equal, later frames write nothing.
            if (thisMaterial.GetProceduralFloat("GroundDirtHeight") !=
                bodyMaterial.GetProceduralFloat("GroundDirtHeight"))
            {
                thisMaterial.SetProceduralFloat("GroundDirtHeight",
                    bodyMaterial.GetProceduralFloat("GroundDirtHeight"));
                rebuildTextures = true;
            }

            if (thisMaterial.GetProceduralFloat("GroundDirtLevel") !=
                bodyMaterial.GetProceduralFloat("GroundDirtLevel"))
            {
                thisMaterial.SetProceduralFloat("GroundDirtLevel",
                    bodyMaterial.GetProceduralFloat("GroundDirtLevel"));
                rebuildTextures = true;
            }

            if (thisMaterial.GetProceduralFloat("GroundDirtContrast") !=
                bodyMaterial.GetProceduralFloat("GroundDirtContrast"))
            {
                thisMaterial.SetProceduralFloat("GroundDirtContrast",
                    bodyMaterial.GetProceduralFloat("GroundDirtContrast"));
                rebuildTextures = true;
            }

            if (thisMaterial.GetProceduralFloat("GroundDirtRoughness") !=
                bodyMaterial.GetProceduralFloat("GroundDirtRoughness"))
            {
                thisMaterial.SetProceduralFloat("GroundDirtRoughness",
                    bodyMaterial.GetProceduralFloat("GroundDirtRoughness"));
                rebuildTextures = true;
            }

            if (thisMaterial.GetProceduralColor("GroundDirtColor") !=
                bodyMaterial.GetProceduralColor("GroundDirtColor"))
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

            if (thisMaterial.GetProceduralFloat("GrungeRoughness") !=
                bodyMaterial.GetProceduralFloat("GrungeRoughness"))
            {
                thisMaterial.SetProceduralFloat("GrungeRoughness", bodyMaterial.GetProceduralFloat("GrungeRoughness"));
                rebuildTextures = true;
            }

            if (thisMaterial.GetProceduralColor("GrungeColor") != bodyMaterial.GetProceduralColor("GrungeColor"))
            {
                thisMaterial.SetProceduralColor("GrungeColor", bodyMaterial.GetProceduralColor("GrungeColor"));
                rebuildTextures = true;
            }

            // The water, ice, snow and moss values go through the same pattern; none of them is
            // adjusted for the saddle, which receives the body's numbers unchanged.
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
    }

    /// <summary>
    /// Runs after all Updates of the frame, so any number of values copied in this frame lead to a
    /// single texture rebuild.
    /// </summary>
    public virtual void LateUpdate()
    {
        if (rebuildTextures)
            RebuildTextures();
    }

    /// <summary>
    /// Regenerates the textures from the current values and clears the flag. When called from
    /// LateUpdate the material is never null, because the flag is only ever set inside CheckSFX's
    /// thisMaterial check.
    /// </summary>
    public virtual void RebuildTextures()
    {
        thisMaterial.RebuildTextures();
        rebuildTextures = false;
    }

    public virtual void Main()
    {
    }
}
