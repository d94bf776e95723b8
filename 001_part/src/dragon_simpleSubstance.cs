/*
 * Writes float inputs onto procedural materials and starts texture regeneration. A value set by a
 * setter shows only after a rebuild. The wing and underside rebuilds show loadingPanel, then poll
 * CheckLoading every 0.1 s; once bodyMaterial stops processing, the poll hides the panel and
 * cancels itself.
 */
using UnityEngine;

[System.Serializable]
public class dragon_simpleSubstance : MonoBehaviour {
	
	//body
	public ProceduralMaterial bodyMaterial;
	public ProceduralMaterial undersideMaterial;
	public ProceduralMaterial wingMaterial;
	
	//progress
	public GameObject loadingPanel;
	
	public virtual void  Start (){
		
	}
	
	public virtual void  Update (){
		
	}
	
	public virtual void CheckLoading() {
		print("checkLoading: " + bodyMaterial.isProcessing);
		// Only bodyMaterial's flag is read, whichever material the caller rebuilt.
		if (!bodyMaterial.isProcessing){
			loadingPanel.SetActive(false);
			// Cancelling by name stops every repeating CheckLoading on this component, including
			// polls stacked by repeated rebuild calls.
			CancelInvoke("CheckLoading");
		}
	}
	
	////-----------------------------------BODY-------------------------------------------////
	public virtual void  BodyHue ( float newValue  ){
		print("BodyHue: " + newValue);
		// Setters pass values through without clamping or change checks, and nothing visible
		// changes until a rebuild.
		bodyMaterial.SetProceduralFloat("BodyHue", newValue);
	}
	
	public virtual void  BodySaturation ( float newValue  ){
		bodyMaterial.SetProceduralFloat("BodySaturation", newValue);
	}
	
	public virtual void  BodyLightness ( float newValue  ){
		bodyMaterial.SetProceduralFloat("BodyLightness", newValue);
	}
	
	public virtual void  BodyContrast ( float newValue  ){
		bodyMaterial.SetProceduralFloat("BodyContrast", newValue);
	}
	
	////-----------------------------------WING-------------------------------------------////
	public virtual void  WingHue ( float newValue  ){
		// Wing inputs are written on bodyMaterial, not wingMaterial, so RebuildTexturesBody is the
		// rebuild that regenerates them.
		bodyMaterial.SetProceduralFloat("WingHue", newValue);
	}
	
	public virtual void  WingSaturation ( float newValue  ){
		bodyMaterial.SetProceduralFloat("WingSaturation", newValue);
	}
	
	public virtual void  WingLightness ( float newValue  ){
		bodyMaterial.SetProceduralFloat("WingLightness", newValue);
	}
	
	public virtual void  WingContrast ( float newValue  ){
		bodyMaterial.SetProceduralFloat("WingContrast", newValue);
	}
	
	////-----------------------------------UNDERSIDE-------------------------------------------////
	public virtual void  UndersideHue ( float newValue  ){
		// Underside inputs are also written on bodyMaterial.
		bodyMaterial.SetProceduralFloat("UndersideHue", newValue);
	}
	
	public virtual void  UndersideSaturation ( float newValue  ){
		bodyMaterial.SetProceduralFloat("UndersideSaturation", newValue);
	}
	
	public virtual void  UndersideLightness ( float newValue  ){
		bodyMaterial.SetProceduralFloat("UndersideLightness", newValue);
	}
	
	public virtual void  UndersideContrast ( float newValue  ){
		bodyMaterial.SetProceduralFloat("UndersideContrast", newValue);
	}
	
	public virtual void  RebuildTexturesBody (){
		print("Rebuild Textures Body");
		// Unlike the other rebuilds, this one shows no loading panel and starts no poll.
		bodyMaterial.RebuildTextures();
		print("checkLoading: " + bodyMaterial.isProcessing);
	}
	
	public virtual void  RebuildTexturesWing (){
		wingMaterial.RebuildTextures();
		// The panel stays visible until CheckLoading sees processing end, and polling starts with
		// no initial delay.
		loadingPanel.SetActive(true);
		// and check the loading state at an interval
		InvokeRepeating("CheckLoading", 0, 0.1f);
	}
	
	public virtual void  RebuildTexturesUnderside (){
		undersideMaterial.RebuildTextures();
		loadingPanel.SetActive(true);
		// and check the loading state at an interval
		InvokeRepeating("CheckLoading", 0, 0.1f);
	}
}
