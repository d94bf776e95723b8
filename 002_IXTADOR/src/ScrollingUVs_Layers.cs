/*
 * Scrolls one texture of the renderer's shared material. Each frame it adds uvAnimationRate ×
 * deltaTime to an offset, so the rate is in UV units per second. At the default (1, 0) the texture
 * moves one full width per second.
 */
using UnityEngine;

public class ScrollingUVs_Layers : MonoBehaviour 
{
        public Vector2 uvAnimationRate = new Vector2( 1.0f, 0.0f );
        public string textureName = "_MainTex";
        Vector2 uvOffset = Vector2.zero;
        
        void LateUpdate() 
        {
            uvOffset += ( uvAnimationRate * Time.deltaTime );
            if (GetComponent<Renderer>().enabled)
            {
                // sharedMaterial is changed, not a per-object copy, so every renderer using this
                // material scrolls as well. The offset keeps growing even while the renderer is
                // disabled.
                GetComponent<Renderer>().sharedMaterial.SetTextureOffset( textureName, uvOffset );
            }
        }
 
 
}
