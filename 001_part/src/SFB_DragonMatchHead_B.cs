/*
 * Mirrors procedural-material inputs from a body material onto this object's own renderer
 * material, both in the editor and in play mode. Each frame, Update finds the local material if
 * needed and runs whichever check groups are enabled. Each check compares one named input on both
 * materials and copies the body's value across only when they differ, setting a shared dirty flag.
 * LateUpdate then rebuilds this material's textures at most once per frame and clears the flag, so
 * frames where nothing changed cost only the comparisons.
 */
using UnityEngine;

/// <summary>
/// ExecuteInEditMode makes Update and LateUpdate run in the editor as well, so edits to the body
/// material show on this object without entering play mode.
/// </summary>
[System.Serializable]
[ExecuteInEditMode()]
public class SFB_DragonMatchHead_B : MonoBehaviour {

	/// <summary>
	/// The local target material is found lazily from this object's renderer. It stays null when
	/// that material is not procedural, and then every check is skipped.
	/// </summary>
	ProceduralMaterial thisMaterial;
	/// <summary>
	/// The source of all copied values; it must be assigned, because while it is null Update does
	/// nothing.
	/// </summary>
	public ProceduralMaterial bodyMaterial;

	/// <summary>
	/// Each flag turns one check group on or off; a group that is off leaves its parameters on this
	/// material as they are.
	/// </summary>
	public bool matchBody = true;
	public bool matchUnderside = true;
	public bool matchSFX = true;
	/// <summary>
	/// Unlike the other groups, this copies the body's Body* inputs into differently named Horn*
	/// inputs, so horns follow the body colour rather than a horn colour of their own.
	/// </summary>
	public bool matchHornToBody = true;
	/// <summary>
	/// Works the same way as the horn mapping, but feeds the body's Body* inputs into the
	/// ArmoredSkin* inputs.
	/// </summary>
	public bool matchArmoredSkinToBody = true;

	/// <summary>
	/// Dirty flag set by any Check method during Update and consumed in LateUpdate. It carries
	/// changes from all groups into a single rebuild.
	/// </summary>
	bool rebuildTextures;

	/// <summary>
	/// Needs a Renderer on the same GameObject, because the lookup below calls GetComponent without
	/// a null check.
	/// </summary>
	virtual public void Update () {
	// sharedMaterial is the material asset itself, so writes affect every renderer using it and,
	// in the editor, the asset. If the cast yields null, the lookup is retried on every frame.
	if (!thisMaterial) thisMaterial = GetComponent<Renderer>().sharedMaterial as ProceduralMaterial;

	// Unity's object truth test treats destroyed objects as false, so a removed body material
	// stops all copying.
	if (bodyMaterial && thisMaterial) {
		// Order between groups does not matter: every check reads only from bodyMaterial, so
		// CheckBody writing to this material cannot change what the horn and armoured-skin checks
		// copy.
		if (matchBody) CheckBody ();
		if (matchUnderside) CheckUnderside ();
		if (matchSFX) CheckSFX ();
		if (matchHornToBody) CheckHornToBody ();
		if (matchArmoredSkinToBody) CheckArmoredSkinToBody ();
	}
	}
	
	/// <summary>
	/// Every block follows one pattern: read the body value, compare it exactly, and write plus
	/// flag only on a difference. For example, with BodyHue 0.3 on the body and HornHue 0.5 here,
	/// HornHue becomes 0.3 and the flag is set; the next frame they match and nothing is written.
	/// </summary>
	virtual public void CheckHornToBody () {
		// The float comparison is exact, so even a tiny difference in the body value causes a copy
		// and a rebuild.
		if (thisMaterial.GetProceduralFloat("HornHue") != bodyMaterial.GetProceduralFloat("BodyHue")) {
			thisMaterial.SetProceduralFloat("HornHue",bodyMaterial.GetProceduralFloat("BodyHue"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("HornSaturation") != bodyMaterial.GetProceduralFloat("BodySaturation")) {
			thisMaterial.SetProceduralFloat("HornSaturation",bodyMaterial.GetProceduralFloat("BodySaturation"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("HornLightness") != bodyMaterial.GetProceduralFloat("BodyLightness")) {
			thisMaterial.SetProceduralFloat("HornLightness",bodyMaterial.GetProceduralFloat("BodyLightness"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("HornContrast") != bodyMaterial.GetProceduralFloat("BodyContrast")) {
			thisMaterial.SetProceduralFloat("HornContrast",bodyMaterial.GetProceduralFloat("BodyContrast"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("HornOverlayAO") != bodyMaterial.GetProceduralFloat("BodyOverlayAO")) {
			thisMaterial.SetProceduralFloat("HornOverlayAO",bodyMaterial.GetProceduralFloat("BodyOverlayAO"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("HornOverlayBlend") != bodyMaterial.GetProceduralFloat("BodyOverlayBlend")) {
			thisMaterial.SetProceduralFloat("HornOverlayBlend",bodyMaterial.GetProceduralFloat("BodyOverlayBlend"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("HornRoughnessShift") != bodyMaterial.GetProceduralFloat("BodyRoughnessShift")) {
			thisMaterial.SetProceduralFloat("HornRoughnessShift",bodyMaterial.GetProceduralFloat("BodyRoughnessShift"));
			rebuildTextures = true;
		}
		
		// Colours are checked after the floats, but any single difference anywhere in the method
		// is enough to trigger a rebuild.
		if (thisMaterial.GetProceduralColor("HornOverlayColor") != bodyMaterial.GetProceduralColor("BodyOverlayColor")) {
			thisMaterial.SetProceduralColor("HornOverlayColor",bodyMaterial.GetProceduralColor("BodyOverlayColor"));
			rebuildTextures = true;
		}
		
		
	}
	
	/// <summary>
	/// Reads the same eight body inputs as CheckHornToBody. With both groups on, one change to a
	/// body colour input updates horn and armoured skin together and still leads to only one
	/// rebuild.
	/// </summary>
	virtual public void CheckArmoredSkinToBody () {
		if (thisMaterial.GetProceduralFloat("ArmoredSkinHue") != bodyMaterial.GetProceduralFloat("BodyHue")) {
			thisMaterial.SetProceduralFloat("ArmoredSkinHue",bodyMaterial.GetProceduralFloat("BodyHue"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("ArmoredSkinSaturation") != bodyMaterial.GetProceduralFloat("BodySaturation")) {
			thisMaterial.SetProceduralFloat("ArmoredSkinSaturation",bodyMaterial.GetProceduralFloat("BodySaturation"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("ArmoredSkinLightness") != bodyMaterial.GetProceduralFloat("BodyLightness")) {
			thisMaterial.SetProceduralFloat("ArmoredSkinLightness",bodyMaterial.GetProceduralFloat("BodyLightness"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("ArmoredSkinContrast") != bodyMaterial.GetProceduralFloat("BodyContrast")) {
			thisMaterial.SetProceduralFloat("ArmoredSkinContrast",bodyMaterial.GetProceduralFloat("BodyContrast"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("ArmoredSkinOverlayAO") != bodyMaterial.GetProceduralFloat("BodyOverlayAO")) {
			thisMaterial.SetProceduralFloat("ArmoredSkinOverlayAO",bodyMaterial.GetProceduralFloat("BodyOverlayAO"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("ArmoredSkinOverlayBlend") != bodyMaterial.GetProceduralFloat("BodyOverlayBlend")) {
			thisMaterial.SetProceduralFloat("ArmoredSkinOverlayBlend",bodyMaterial.GetProceduralFloat("BodyOverlayBlend"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("ArmoredSkinRoughnessShift") != bodyMaterial.GetProceduralFloat("BodyRoughnessShift")) {
			thisMaterial.SetProceduralFloat("ArmoredSkinRoughnessShift",bodyMaterial.GetProceduralFloat("BodyRoughnessShift"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralColor("ArmoredSkinOverlayColor") != bodyMaterial.GetProceduralColor("BodyOverlayColor")) {
			thisMaterial.SetProceduralColor("ArmoredSkinOverlayColor",bodyMaterial.GetProceduralColor("BodyOverlayColor"));
			rebuildTextures = true;
		}
	}
	
	/// <summary>
	/// Same-name copy of the eight Body* inputs: hue, saturation, lightness, contrast, overlay AO,
	/// overlay blend, roughness shift and overlay colour.
	/// </summary>
	virtual public void CheckBody () {
		if (thisMaterial.GetProceduralFloat("BodyHue") != bodyMaterial.GetProceduralFloat("BodyHue")) {
			thisMaterial.SetProceduralFloat("BodyHue",bodyMaterial.GetProceduralFloat("BodyHue"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("BodySaturation") != bodyMaterial.GetProceduralFloat("BodySaturation")) {
			thisMaterial.SetProceduralFloat("BodySaturation",bodyMaterial.GetProceduralFloat("BodySaturation"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("BodyLightness") != bodyMaterial.GetProceduralFloat("BodyLightness")) {
			thisMaterial.SetProceduralFloat("BodyLightness",bodyMaterial.GetProceduralFloat("BodyLightness"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("BodyContrast") != bodyMaterial.GetProceduralFloat("BodyContrast")) {
			thisMaterial.SetProceduralFloat("BodyContrast",bodyMaterial.GetProceduralFloat("BodyContrast"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("BodyOverlayAO") != bodyMaterial.GetProceduralFloat("BodyOverlayAO")) {
			thisMaterial.SetProceduralFloat("BodyOverlayAO",bodyMaterial.GetProceduralFloat("BodyOverlayAO"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("BodyOverlayBlend") != bodyMaterial.GetProceduralFloat("BodyOverlayBlend")) {
			thisMaterial.SetProceduralFloat("BodyOverlayBlend",bodyMaterial.GetProceduralFloat("BodyOverlayBlend"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("BodyRoughnessShift") != bodyMaterial.GetProceduralFloat("BodyRoughnessShift")) {
			thisMaterial.SetProceduralFloat("BodyRoughnessShift",bodyMaterial.GetProceduralFloat("BodyRoughnessShift"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralColor("BodyOverlayColor") != bodyMaterial.GetProceduralColor("BodyOverlayColor")) {
			thisMaterial.SetProceduralColor("BodyOverlayColor",bodyMaterial.GetProceduralColor("BodyOverlayColor"));
			rebuildTextures = true;
		}
		
	}
	
	/// <summary>
	/// Same-name copy of the eight Underside* inputs, following the same compare-then-write pattern
	/// as CheckBody.
	/// </summary>
	virtual public void CheckUnderside () {
		if (thisMaterial.GetProceduralFloat("UndersideHue") != bodyMaterial.GetProceduralFloat("UndersideHue")) {
			thisMaterial.SetProceduralFloat("UndersideHue",bodyMaterial.GetProceduralFloat("UndersideHue"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("UndersideSaturation") != bodyMaterial.GetProceduralFloat("UndersideSaturation")) {
			thisMaterial.SetProceduralFloat("UndersideSaturation",bodyMaterial.GetProceduralFloat("UndersideSaturation"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("UndersideLightness") != bodyMaterial.GetProceduralFloat("UndersideLightness")) {
			thisMaterial.SetProceduralFloat("UndersideLightness",bodyMaterial.GetProceduralFloat("UndersideLightness"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("UndersideContrast") != bodyMaterial.GetProceduralFloat("UndersideContrast")) {
			thisMaterial.SetProceduralFloat("UndersideContrast",bodyMaterial.GetProceduralFloat("UndersideContrast"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("UndersideOverlayAO") != bodyMaterial.GetProceduralFloat("UndersideOverlayAO")) {
			thisMaterial.SetProceduralFloat("UndersideOverlayAO",bodyMaterial.GetProceduralFloat("UndersideOverlayAO"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("UndersideOverlayBlend") != bodyMaterial.GetProceduralFloat("UndersideOverlayBlend")) {
			thisMaterial.SetProceduralFloat("UndersideOverlayBlend",bodyMaterial.GetProceduralFloat("UndersideOverlayBlend"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("UndersideRoughnessShift") != bodyMaterial.GetProceduralFloat("UndersideRoughnessShift")) {
			thisMaterial.SetProceduralFloat("UndersideRoughnessShift",bodyMaterial.GetProceduralFloat("UndersideRoughnessShift"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralColor("UndersideOverlayColor") != bodyMaterial.GetProceduralColor("UndersideOverlayColor")) {
			thisMaterial.SetProceduralColor("UndersideOverlayColor",bodyMaterial.GetProceduralColor("UndersideOverlayColor"));
			rebuildTextures = true;
		}
	}
	
	/// <summary>
	/// Same-name copy of the surface-effect inputs: ground dirt, dirt, grunge, then water, ice,
	/// snow and moss. Each one is compared and copied independently.
	/// </summary>
	virtual public void CheckSFX () {
	
		// The ground-dirt values are copied as they are and not rescaled, so a height or level on
		// the body carries over unchanged here.
		if (thisMaterial.GetProceduralFloat("GroundDirtHeight") != bodyMaterial.GetProceduralFloat("GroundDirtHeight")) {
			thisMaterial.SetProceduralFloat("GroundDirtHeight",bodyMaterial.GetProceduralFloat("GroundDirtHeight"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("GroundDirtLevel") != bodyMaterial.GetProceduralFloat("GroundDirtLevel")) {
			thisMaterial.SetProceduralFloat("GroundDirtLevel",bodyMaterial.GetProceduralFloat("GroundDirtLevel"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("GroundDirtContrast") != bodyMaterial.GetProceduralFloat("GroundDirtContrast")) {
			thisMaterial.SetProceduralFloat("GroundDirtContrast",bodyMaterial.GetProceduralFloat("GroundDirtContrast"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("GroundDirtRoughness") != bodyMaterial.GetProceduralFloat("GroundDirtRoughness")) {
			thisMaterial.SetProceduralFloat("GroundDirtRoughness",bodyMaterial.GetProceduralFloat("GroundDirtRoughness"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralColor("GroundDirtColor") != bodyMaterial.GetProceduralColor("GroundDirtColor")) {
			thisMaterial.SetProceduralColor("GroundDirtColor",bodyMaterial.GetProceduralColor("GroundDirtColor"));
			rebuildTextures = true;
		}
		
		// The dirt, grunge and ground-dirt blocks each end with a colour, read with the colour
		// getter rather than the float getter.
		if (thisMaterial.GetProceduralFloat("DirtAmount") != bodyMaterial.GetProceduralFloat("DirtAmount")) {
			thisMaterial.SetProceduralFloat("DirtAmount",bodyMaterial.GetProceduralFloat("DirtAmount"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("DirtGrunge") != bodyMaterial.GetProceduralFloat("DirtGrunge")) {
			thisMaterial.SetProceduralFloat("DirtGrunge",bodyMaterial.GetProceduralFloat("DirtGrunge"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("DirtContrast") != bodyMaterial.GetProceduralFloat("DirtContrast")) {
			thisMaterial.SetProceduralFloat("DirtContrast",bodyMaterial.GetProceduralFloat("DirtContrast"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("DirtRoughness") != bodyMaterial.GetProceduralFloat("DirtRoughness")) {
			thisMaterial.SetProceduralFloat("DirtRoughness",bodyMaterial.GetProceduralFloat("DirtRoughness"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralColor("DirtColor") != bodyMaterial.GetProceduralColor("DirtColor")) {
			thisMaterial.SetProceduralColor("DirtColor",bodyMaterial.GetProceduralColor("DirtColor"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("GrungeAmount") != bodyMaterial.GetProceduralFloat("GrungeAmount")) {
			thisMaterial.SetProceduralFloat("GrungeAmount",bodyMaterial.GetProceduralFloat("GrungeAmount"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("GrungeContrast") != bodyMaterial.GetProceduralFloat("GrungeContrast")) {
			thisMaterial.SetProceduralFloat("GrungeContrast",bodyMaterial.GetProceduralFloat("GrungeContrast"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("GrungeRoughness") != bodyMaterial.GetProceduralFloat("GrungeRoughness")) {
			thisMaterial.SetProceduralFloat("GrungeRoughness",bodyMaterial.GetProceduralFloat("GrungeRoughness"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralColor("GrungeColor") != bodyMaterial.GetProceduralColor("GrungeColor")) {
			thisMaterial.SetProceduralColor("GrungeColor",bodyMaterial.GetProceduralColor("GrungeColor"));
			rebuildTextures = true;
		}
		
		// The water, ice, snow and moss inputs follow the same rule, so weather set on the body
		// shows on this object within one frame.
		if (thisMaterial.GetProceduralFloat("SFXWaterLevel") != bodyMaterial.GetProceduralFloat("SFXWaterLevel")) {
			thisMaterial.SetProceduralFloat("SFXWaterLevel",bodyMaterial.GetProceduralFloat("SFXWaterLevel"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("SFXIceLevel") != bodyMaterial.GetProceduralFloat("SFXIceLevel")) {
			thisMaterial.SetProceduralFloat("SFXIceLevel",bodyMaterial.GetProceduralFloat("SFXIceLevel"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("SFXIceDetails") != bodyMaterial.GetProceduralFloat("SFXIceDetails")) {
			thisMaterial.SetProceduralFloat("SFXIceDetails",bodyMaterial.GetProceduralFloat("SFXIceDetails"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("SFXSnow") != bodyMaterial.GetProceduralFloat("SFXSnow")) {
			thisMaterial.SetProceduralFloat("SFXSnow",bodyMaterial.GetProceduralFloat("SFXSnow"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("SFXMoss") != bodyMaterial.GetProceduralFloat("SFXMoss")) {
			thisMaterial.SetProceduralFloat("SFXMoss",bodyMaterial.GetProceduralFloat("SFXMoss"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralFloat("SFXMossScale") != bodyMaterial.GetProceduralFloat("SFXMossScale")) {
			thisMaterial.SetProceduralFloat("SFXMossScale",bodyMaterial.GetProceduralFloat("SFXMossScale"));
			rebuildTextures = true;
		}
		
		if (thisMaterial.GetProceduralColor("SFXMossColor") != bodyMaterial.GetProceduralColor("SFXMossColor")) {
			thisMaterial.SetProceduralColor("SFXMossColor",bodyMaterial.GetProceduralColor("SFXMossColor"));
			rebuildTextures = true;
		}
		
	}
	
	
	/// <summary>
	/// LateUpdate runs after every Update in the frame. Any body change that another script makes
	/// in its own Update is therefore batched into this frame's single rebuild.
	/// </summary>
	virtual public void LateUpdate(){
		if (rebuildTextures) RebuildTextures();
	}
	
	/// <summary>
	/// Public so other code can force a rebuild. It relies on thisMaterial having been found by
	/// Update first.
	/// </summary>
	virtual public void RebuildTextures () {
		// Procedural inputs set earlier in the frame take effect in the generated textures only
		// when this rebuild runs.
		thisMaterial.RebuildTextures();
		// The flag is cleared only after the rebuild is requested, so a change detected in a later
		// frame sets it again and triggers another rebuild.
		rebuildTextures = false;
	}
}
