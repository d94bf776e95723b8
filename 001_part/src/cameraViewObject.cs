/*
 * Orbits this object around the world origin while a mouse button is held and keeps it facing a
 * point just above the origin. Drags are ignored while the pointer is over any GUITexture under
 * guiObject, but leftover velocity still eases out.
 */
using UnityEngine;

[System.Serializable]
public class cameraViewObject : MonoBehaviour {
	
	public GameObject guiObject;
	
	private Vector2 rotationVelocity;
	
	public virtual void Update () {
		// find out if we clicking on the GUI elements
		bool cursorOnGUI = false;
		GUITexture[] textures;
		if (guiObject!=null){
			textures = guiObject.GetComponentsInChildren<GUITexture>();
			
			for (int i = 0;i<textures.Length;i++) {
				if (textures[i].HitTest(Input.mousePosition)) {
					cursorOnGUI = true;
				}
			}
		}
		
		
		// Control orbiting
		if (!cursorOnGUI){
			if (Input.GetMouseButton(0)||Input.GetMouseButton(1)){
				// Raising the horizontal delta to the power 1.5 keeps its sign and boosts fast
				// moves: a delta of 4 adds 8 degrees, and a delta of 1 adds 1.
				rotationVelocity.x = rotationVelocity.x +  (Mathf.Pow(Mathf.Abs(Input.GetAxis("Mouse X")),1.5f) * Mathf.Sign(Input.GetAxis("Mouse X")));
				
				rotationVelocity.y = rotationVelocity.y - (Input.GetAxis("Mouse Y") * 0.04f);
				
			}
	
		}
		
		Vector3 position = transform.position;
		position.y = transform.position.y + rotationVelocity.y ;
		transform.position = position;
		
		
		// Rotate the object and apply vertical constraints
		transform.RotateAround(Vector3.zero,Vector3.up,rotationVelocity.x);
		
		
		// Each frame this removes deltaTime×10 of the velocity, about a sixth at 60 fps; at 10 fps
		// or slower the fraction reaches 1 and motion stops at once.
		rotationVelocity = Vector2.Lerp(rotationVelocity, Vector2.zero, Time.deltaTime*10.0f);
		
		position = transform.position;
		position.y = Mathf.Clamp(transform.position.y,0,5);
		transform.position = position;
		
		transform.LookAt (new Vector3(0.0f, 0.5f, 0.0f));
	}
	
}
