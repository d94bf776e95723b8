/*
 * Syncs the procedural material on this object's renderer from bodyMaterial, in edit mode as well
 * as in play, in the same way as the carapace component. Each Update copies differing inputs, and
 * LateUpdate rebuilds the textures once if anything changed. The colour group reads Body* inputs
 * and writes Spikes* inputs, so this material must expose Spikes-named inputs. The weathering
 * group uses identical names on both sides.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class SFB_DragonMatchFins : MonoBehaviour {
	
	// the material that the script resides on
	private ProceduralMaterial thisMaterial;
	// body material - do we want the material to match it?
	public ProceduralMaterial bodyMaterial;
	
	/// <summary>
	/// When true, CheckSFX copies the weathering inputs each Update; when false, the last copied
	/// values stay.
	/// </summary>
	public bool matchSFX;
	/// <summary>
	/// When true, CheckSpikesToBody copies the body colour and overlay inputs into this material's
	/// Spikes* inputs.
	/// </summary>
	public bool matchSpikesToBody;
	
	/// <summary>
	/// Private and unserialized, so it starts false; it links the copy steps in Update to the
	/// rebuild in LateUpdate.
	/// </summary>
	private bool rebuildTextures;
	
	/// <summary>
	/// These are only defaults; serialized values on the component override them at load.
	/// </summary>
	public SFB_DragonMatchFins (){
		matchSFX=true;
		matchSpikesToBody=true;
	}
	
	public virtual void  Update (){
		// A non-procedural shared material casts to null, so the lookup repeats each frame. A
		// Renderer is needed on this object. Edits go to the shared material and show on every
		// renderer that uses it.
		if (!thisMaterial) thisMaterial = GetComponent<Renderer>().sharedMaterial as ProceduralMaterial;

		// Both checks below rely on this guard; without it they would read from a null material.
		if (bodyMaterial && thisMaterial){
			if (matchSpikesToBody) CheckSpikesToBody();
			if (matchSFX) CheckSFX();
		}
	}
	
	public virtual void CheckSpikesToBody (){	
		// Lets CheckSpikesToBody be called directly without a material; bodyMaterial is not
		// checked here.
		if ( thisMaterial ) {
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
	
	/// <summary>
	/// Unlike CheckSpikesToBody, this method has no null check of its own; it expects Update's
	/// guard to have confirmed both materials.
	/// </summary>
	public virtual void CheckSFX (){
		// GROUND DIRT
		// Ground Height
		if (thisMaterial.GetProceduralFloat("GroundDirtHeight")!=bodyMaterial.GetProceduralFloat("GroundDirtHeight")){
			thisMaterial.SetProceduralFloat("GroundDirtHeight", bodyMaterial.GetProceduralFloat("GroundDirtHeight"));
			rebuildTextures=true;
		}
		
		// Ground Level
		if (thisMaterial.GetProceduralFloat("GroundDirtLevel")!=bodyMaterial.GetProceduralFloat("GroundDirtLevel")){
			thisMaterial.SetProceduralFloat("GroundDirtLevel", bodyMaterial.GetProceduralFloat("GroundDirtLevel"));
			rebuildTextures=true;
		}
		
		// Ground Contrast
		if (thisMaterial.GetProceduralFloat("GroundDirtContrast")!=bodyMaterial.GetProceduralFloat("GroundDirtContrast")){
			thisMaterial.SetProceduralFloat("GroundDirtContrast", bodyMaterial.GetProceduralFloat("GroundDirtContrast"));
			rebuildTextures=true;
		}
		
		// Ground Roughness
		if (thisMaterial.GetProceduralFloat("GroundDirtRoughness")!=bodyMaterial.GetProceduralFloat("GroundDirtRoughness")){
			thisMaterial.SetProceduralFloat("GroundDirtRoughness", bodyMaterial.GetProceduralFloat("GroundDirtRoughness"));
			rebuildTextures=true;
		}
		
		// Ground Colour
		if (thisMaterial.GetProceduralColor("GroundDirtColor") != bodyMaterial.GetProceduralColor("GroundDirtColor")){
			thisMaterial.SetProceduralColor("GroundDirtColor", bodyMaterial.GetProceduralColor("GroundDirtColor"));
			rebuildTextures=true;
		}
		
		// DIRT
		// Dirt Amount
		if (thisMaterial.GetProceduralFloat("DirtAmount")!=bodyMaterial.GetProceduralFloat("DirtAmount")){
			thisMaterial.SetProceduralFloat("DirtAmount", bodyMaterial.GetProceduralFloat("DirtAmount"));
			rebuildTextures=true;
		}
		
		// Dirt Grunge
		if (thisMaterial.GetProceduralFloat("DirtGrunge")!=bodyMaterial.GetProceduralFloat("DirtGrunge")){
			thisMaterial.SetProceduralFloat("DirtGrunge", bodyMaterial.GetProceduralFloat("DirtGrunge"));
			rebuildTextures=true;
		}
		
		// Dirt Contrast
		if (thisMaterial.GetProceduralFloat("DirtContrast")!=bodyMaterial.GetProceduralFloat("DirtContrast")){
			thisMaterial.SetProceduralFloat("DirtContrast", bodyMaterial.GetProceduralFloat("DirtContrast"));
			rebuildTextures=true;
		}
		
		// Dirt Roughness
		if (thisMaterial.GetProceduralFloat("DirtRoughness")!=bodyMaterial.GetProceduralFloat("DirtRoughness")){
			thisMaterial.SetProceduralFloat("DirtRoughness", bodyMaterial.GetProceduralFloat("DirtRoughness"));
			rebuildTextures=true;
		}
		
		// Dirt Colour
		if (thisMaterial.GetProceduralColor("DirtColor") != bodyMaterial.GetProceduralColor("DirtColor")){
			thisMaterial.SetProceduralColor("DirtColor", bodyMaterial.GetProceduralColor("DirtColor"));
			rebuildTextures=true;
		}
		
		// GRUNGE
		// Grunge Speckles
		if (thisMaterial.GetProceduralFloat("GrungeAmount")!=bodyMaterial.GetProceduralFloat("GrungeAmount")){
			thisMaterial.SetProceduralFloat("GrungeAmount", bodyMaterial.GetProceduralFloat("GrungeAmount"));
			rebuildTextures=true;
		}
		
		// Grunge Contrast
		if (thisMaterial.GetProceduralFloat("GrungeContrast")!=bodyMaterial.GetProceduralFloat("GrungeContrast")){
			thisMaterial.SetProceduralFloat("GrungeContrast", bodyMaterial.GetProceduralFloat("GrungeContrast"));
			rebuildTextures=true;
		}
		
		// Grunge Roughness
		if (thisMaterial.GetProceduralFloat("GrungeRoughness")!=bodyMaterial.GetProceduralFloat("GrungeRoughness")){
			thisMaterial.SetProceduralFloat("GrungeRoughness", bodyMaterial.GetProceduralFloat("GrungeRoughness"));
			rebuildTextures=true;
		}
		
		// Grunge Colour
		if (thisMaterial.GetProceduralColor("GrungeColor") != bodyMaterial.GetProceduralColor("GrungeColor")){
			thisMaterial.SetProceduralColor("GrungeColor", bodyMaterial.GetProceduralColor("GrungeColor"));
			rebuildTextures=true;
		}
		
		// SFX
		// SFX Water Level
		if (thisMaterial.GetProceduralFloat("SFXWaterLevel")!=bodyMaterial.GetProceduralFloat("SFXWaterLevel")){
			thisMaterial.SetProceduralFloat("SFXWaterLevel", bodyMaterial.GetProceduralFloat("SFXWaterLevel"));
			rebuildTextures=true;
		}
		
		// SFX Ice Level
		if (thisMaterial.GetProceduralFloat("SFXIceLevel")!=bodyMaterial.GetProceduralFloat("SFXIceLevel")){
			thisMaterial.SetProceduralFloat("SFXIceLevel", bodyMaterial.GetProceduralFloat("SFXIceLevel"));
			rebuildTextures=true;
		}
		
		// SFX Ice Details
		if (thisMaterial.GetProceduralFloat("SFXIceDetails")!=bodyMaterial.GetProceduralFloat("SFXIceDetails")){
			thisMaterial.SetProceduralFloat("SFXIceDetails", bodyMaterial.GetProceduralFloat("SFXIceDetails"));
			rebuildTextures=true;
		}
		
		// SFX Snow
		if (thisMaterial.GetProceduralFloat("SFXSnow")!=bodyMaterial.GetProceduralFloat("SFXSnow")){
			thisMaterial.SetProceduralFloat("SFXSnow", bodyMaterial.GetProceduralFloat("SFXSnow"));
			rebuildTextures=true;
		}
		
		// SFX Moss
		if (thisMaterial.GetProceduralFloat("SFXMoss")!=bodyMaterial.GetProceduralFloat("SFXMoss")){
			thisMaterial.SetProceduralFloat("SFXMoss", bodyMaterial.GetProceduralFloat("SFXMoss"));
			rebuildTextures=true;
		}
		
		// SFX Moss Scale
		if (thisMaterial.GetProceduralFloat("SFXMossScale")!=bodyMaterial.GetProceduralFloat("SFXMossScale")){
			thisMaterial.SetProceduralFloat("SFXMossScale", bodyMaterial.GetProceduralFloat("SFXMossScale"));
			rebuildTextures=true;
		}
		
		// Moss Colour
		if (thisMaterial.GetProceduralColor("SFXMossColor") != bodyMaterial.GetProceduralColor("SFXMossColor")){
			thisMaterial.SetProceduralColor("SFXMossColor", bodyMaterial.GetProceduralColor("SFXMossColor"));
			rebuildTextures=true;
		}

	}
	
	// we have to rebuild textures after setting new values for the spikes
	public virtual void LateUpdate (){
		// LateUpdate runs after all Update calls, so every change copied this frame is in place
		// before the single rebuild.
		if (rebuildTextures) RebuildTextures();
	}
	
	public virtual void RebuildTextures (){
		// thisMaterial is non-null here because the flag is raised only after it was found.
		thisMaterial.RebuildTextures();
		// Reset so that an idle frame causes no further rebuilds.
		rebuildTextures=false;
	}
}
