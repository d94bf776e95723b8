/*
 * Keeps the procedural material on this object's renderer in step with bodyMaterial, in edit mode
 * as well as in play. Each Update compares a fixed set of inputs and copies any that differ. Body*
 * colour and overlay inputs are written to Spikes* inputs, and weathering inputs are copied under
 * the same names. Any copy sets a flag. LateUpdate runs after every Update in the frame, so it
 * rebuilds the textures once for all of that frame's changes.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class SFB_DragonMatchCarapace : MonoBehaviour {
	
	// the material that the script resides on
	private ProceduralMaterial thisMaterial;
	// body material - do we want the material to match it?
	public ProceduralMaterial bodyMaterial;
	
	/// <summary>
	/// Switches copying of the weathering inputs in CheckSFX; when it is off, the last copied
	/// values stay in place.
	/// </summary>
	public bool matchSFX;
	/// <summary>
	/// Switches copying of the colour and overlay inputs in CheckSpikesToBody.
	/// </summary>
	public bool matchSpikesToBody;
	
	/// <summary>
	/// Set by any copy and cleared only after a rebuild; it is private and unserialized, so it
	/// starts false.
	/// </summary>
	private bool rebuildTextures;
	
	/// <summary>
	/// These are only defaults; values saved on the component replace them when it loads.
	/// </summary>
	public SFB_DragonMatchCarapace (){
		matchSFX=true;
		matchSpikesToBody=true;
	}
	
	public virtual void Update () {
		// Fetched lazily, and fetched again each frame while null, as when the shared material is
		// not procedural. A Renderer must be on this object. Because this is the shared material,
		// edits reach every renderer that uses it.
		if (!thisMaterial) thisMaterial = GetComponent<Renderer>().sharedMaterial as ProceduralMaterial;
		
		// Unity's object truth test is also false for destroyed objects, so a removed body
		// material stops the syncing.
		if (bodyMaterial && thisMaterial){
			if (matchSpikesToBody) CheckSpikesToBody();
			if (matchSFX) CheckSFX();
		}
	}
	
	public virtual void CheckSpikesToBody (){
		// Repeats Update's guard so the method can be called on its own; bodyMaterial is still
		// assumed non-null.
		if (thisMaterial) {
			// Hue
			if (thisMaterial.GetProceduralFloat ("SpikesHue") != bodyMaterial.GetProceduralFloat ("BodyHue")) {
				thisMaterial.SetProceduralFloat ("SpikesHue", bodyMaterial.GetProceduralFloat ("BodyHue"));
				rebuildTextures=true;
			}
			
			// Saturation
			if (thisMaterial.GetProceduralFloat ("SpikesSaturation") != bodyMaterial.GetProceduralFloat ("BodySaturation")) {
				thisMaterial.SetProceduralFloat ("SpikesSaturation", bodyMaterial.GetProceduralFloat ("BodySaturation"));
				rebuildTextures=true;
			}
			
			// Lightness
			if (thisMaterial.GetProceduralFloat ("SpikesLightness") != bodyMaterial.GetProceduralFloat ("BodyLightness")) {
				thisMaterial.SetProceduralFloat ("SpikesLightness", bodyMaterial.GetProceduralFloat ("BodyLightness"));
				rebuildTextures=true;
			}
			
			// Contrast
			if (thisMaterial.GetProceduralFloat ("SpikesContrast") != bodyMaterial.GetProceduralFloat ("BodyContrast")) {
				thisMaterial.SetProceduralFloat ("SpikesContrast", bodyMaterial.GetProceduralFloat ("BodyContrast"));
				rebuildTextures=true;
			}
			
			// Ambient Occlusion
			if (thisMaterial.GetProceduralFloat ("SpikesOverlayAO") != bodyMaterial.GetProceduralFloat ("BodyOverlayAO")) {
				thisMaterial.SetProceduralFloat ("SpikesOverlayAO", bodyMaterial.GetProceduralFloat ("BodyOverlayAO"));
				rebuildTextures=true;
			}
			
			// Overlay Blend
			if (thisMaterial.GetProceduralFloat ("SpikesOverlayBlend") != bodyMaterial.GetProceduralFloat ("BodyOverlayBlend")) {
				thisMaterial.SetProceduralFloat ("SpikesOverlayBlend", bodyMaterial.GetProceduralFloat ("BodyOverlayBlend"));
				rebuildTextures=true;
			}
			
			// Roughness Shift
			if (thisMaterial.GetProceduralFloat ("SpikesRoughnessShift") != bodyMaterial.GetProceduralFloat ("BodyRoughnessShift")) {
				thisMaterial.SetProceduralFloat ("SpikesRoughnessShift", bodyMaterial.GetProceduralFloat ("BodyRoughnessShift"));
				rebuildTextures=true;
			}
			
			// Overlay Colour
			if (thisMaterial.GetProceduralColor ("SpikesOverlayColor") != bodyMaterial.GetProceduralColor ("BodyOverlayColor")) {
				thisMaterial.SetProceduralColor ("SpikesOverlayColor", bodyMaterial.GetProceduralColor ("BodyOverlayColor"));
				rebuildTextures=true;
			}
		}
	}
	
	public virtual void CheckSFX (){		
		// Unlike the colour group, every weathering input has the same name on both materials, so
		// this material must expose each of them.
		if (thisMaterial){
			// GROUND DIRT
			// Ground Height
			if (thisMaterial.GetProceduralFloat ("GroundDirtHeight") != bodyMaterial.GetProceduralFloat ("GroundDirtHeight")) {
				thisMaterial.SetProceduralFloat ("GroundDirtHeight", bodyMaterial.GetProceduralFloat ("GroundDirtHeight"));
				rebuildTextures=true;
			}
			
			// Ground Level
			if (thisMaterial.GetProceduralFloat ("GroundDirtLevel") != bodyMaterial.GetProceduralFloat ("GroundDirtLevel")) {
				thisMaterial.SetProceduralFloat ("GroundDirtLevel", bodyMaterial.GetProceduralFloat ("GroundDirtLevel"));
				rebuildTextures=true;
			}
			
			// Ground Contrast
			if (thisMaterial.GetProceduralFloat ("GroundDirtContrast") != bodyMaterial.GetProceduralFloat ("GroundDirtContrast")) {
				thisMaterial.SetProceduralFloat ("GroundDirtContrast", bodyMaterial.GetProceduralFloat ("GroundDirtContrast"));
				rebuildTextures=true;
			}
			
			// Ground Roughness
			if (thisMaterial.GetProceduralFloat ("GroundDirtRoughness") != bodyMaterial.GetProceduralFloat ("GroundDirtRoughness")) {
				thisMaterial.SetProceduralFloat ("GroundDirtRoughness", bodyMaterial.GetProceduralFloat ("GroundDirtRoughness"));
				rebuildTextures=true;
			}
			
			// Ground Colour
			if (thisMaterial.GetProceduralColor ("GroundDirtColor") != bodyMaterial.GetProceduralColor ("GroundDirtColor")) {
				thisMaterial.SetProceduralColor ("GroundDirtColor", bodyMaterial.GetProceduralColor ("GroundDirtColor"));
				rebuildTextures=true;
			}
			
			// DIRT
			// Dirt Amount
			if (thisMaterial.GetProceduralFloat ("DirtAmount") != bodyMaterial.GetProceduralFloat ("DirtAmount")) {
				thisMaterial.SetProceduralFloat ("DirtAmount", bodyMaterial.GetProceduralFloat ("DirtAmount"));
				rebuildTextures=true;
			}
			
			// Dirt Grunge
			if (thisMaterial.GetProceduralFloat ("DirtGrunge") != bodyMaterial.GetProceduralFloat ("DirtGrunge")) {
				thisMaterial.SetProceduralFloat ("DirtGrunge", bodyMaterial.GetProceduralFloat ("DirtGrunge"));
				rebuildTextures=true;
			}
			
			// Dirt Contrast
			if (thisMaterial.GetProceduralFloat ("DirtContrast") != bodyMaterial.GetProceduralFloat ("DirtContrast")) {
				thisMaterial.SetProceduralFloat ("DirtContrast", bodyMaterial.GetProceduralFloat ("DirtContrast"));
				rebuildTextures=true;
			}
			
			// Dirt Roughness
			if (thisMaterial.GetProceduralFloat ("DirtRoughness") != bodyMaterial.GetProceduralFloat ("DirtRoughness")) {
				thisMaterial.SetProceduralFloat ("DirtRoughness", bodyMaterial.GetProceduralFloat ("DirtRoughness"));
				rebuildTextures=true;
			}
			
			// Dirt Colour
			if (thisMaterial.GetProceduralColor ("DirtColor") != bodyMaterial.GetProceduralColor ("DirtColor")) {
				thisMaterial.SetProceduralColor ("DirtColor", bodyMaterial.GetProceduralColor ("DirtColor"));
				rebuildTextures=true;
			}
			
			// GRUNGE
			// Grunge Speckles
			if (thisMaterial.GetProceduralFloat ("GrungeAmount") != bodyMaterial.GetProceduralFloat ("GrungeAmount")) {
				thisMaterial.SetProceduralFloat ("GrungeAmount", bodyMaterial.GetProceduralFloat ("GrungeAmount"));
				rebuildTextures=true;
			}
			
			// Grunge Contrast
			if (thisMaterial.GetProceduralFloat ("GrungeContrast") != bodyMaterial.GetProceduralFloat ("GrungeContrast")) {
				thisMaterial.SetProceduralFloat ("GrungeContrast", bodyMaterial.GetProceduralFloat ("GrungeContrast"));
				rebuildTextures=true;
			}
			
			// Grunge Roughness
			if (thisMaterial.GetProceduralFloat ("GrungeRoughness") != bodyMaterial.GetProceduralFloat ("GrungeRoughness")) {
				thisMaterial.SetProceduralFloat ("GrungeRoughness", bodyMaterial.GetProceduralFloat ("GrungeRoughness"));
				rebuildTextures=true;
			}
			
			// Grunge Colour
			if (thisMaterial.GetProceduralColor ("GrungeColor") != bodyMaterial.GetProceduralColor ("GrungeColor")) {
				thisMaterial.SetProceduralColor ("GrungeColor", bodyMaterial.GetProceduralColor ("GrungeColor"));
				rebuildTextures=true;
			}
			
			// SFX
			// SFX Water Level
			if (thisMaterial.GetProceduralFloat ("SFXWaterLevel") != bodyMaterial.GetProceduralFloat ("SFXWaterLevel")) {
				thisMaterial.SetProceduralFloat ("SFXWaterLevel", bodyMaterial.GetProceduralFloat ("SFXWaterLevel"));
				rebuildTextures=true;
			}
			
			// SFX Ice Level
			if (thisMaterial.GetProceduralFloat ("SFXIceLevel") != bodyMaterial.GetProceduralFloat ("SFXIceLevel")) {
				thisMaterial.SetProceduralFloat ("SFXIceLevel", bodyMaterial.GetProceduralFloat ("SFXIceLevel"));
				rebuildTextures=true;
			}
			
			// SFX Ice Details
			if (thisMaterial.GetProceduralFloat ("SFXIceDetails") != bodyMaterial.GetProceduralFloat ("SFXIceDetails")) {
				thisMaterial.SetProceduralFloat ("SFXIceDetails", bodyMaterial.GetProceduralFloat ("SFXIceDetails"));
				rebuildTextures=true;
			}
			
			// SFX Snow
			if (thisMaterial.GetProceduralFloat ("SFXSnow") != bodyMaterial.GetProceduralFloat ("SFXSnow")) {
				thisMaterial.SetProceduralFloat ("SFXSnow", bodyMaterial.GetProceduralFloat ("SFXSnow"));
				rebuildTextures=true;
			}
			
			// SFX Moss
			if (thisMaterial.GetProceduralFloat ("SFXMoss") != bodyMaterial.GetProceduralFloat ("SFXMoss")) {
				thisMaterial.SetProceduralFloat ("SFXMoss", bodyMaterial.GetProceduralFloat ("SFXMoss"));
				rebuildTextures=true;
			}
			
			// SFX Moss Scale
			if (thisMaterial.GetProceduralFloat ("SFXMossScale") != bodyMaterial.GetProceduralFloat ("SFXMossScale")) {
				thisMaterial.SetProceduralFloat ("SFXMossScale", bodyMaterial.GetProceduralFloat ("SFXMossScale"));
				rebuildTextures=true;
			}
			
			// Moss Colour
			if (thisMaterial.GetProceduralColor ("SFXMossColor") != bodyMaterial.GetProceduralColor ("SFXMossColor")) {
				thisMaterial.SetProceduralColor ("SFXMossColor", bodyMaterial.GetProceduralColor ("SFXMossColor"));
				rebuildTextures=true;
			}
		}
	}
	
	// we have to rebuild textures after setting new values for the spikes
	public virtual void LateUpdate (){
		// Rebuilding here, after every Update of the frame, batches all of this frame's copies
		// into one regeneration.
		if (rebuildTextures) RebuildTextures();
	}
	
	public virtual void RebuildTextures (){
		// The flag is set only after thisMaterial was found, so this call has a material to
		// rebuild.
		thisMaterial.RebuildTextures();
		// Cleared after rebuilding, so a later frame rebuilds only if a new difference appears.
		rebuildTextures=false;
	}
}
