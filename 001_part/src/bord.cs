/*
 * Places this object once at start on a bottom screen corner, 8 units in front of the camera
 * tagged MainCamera.
 */
using UnityEngine;

[System.Serializable]
public class bord : MonoBehaviour {

    public int type;
    private Camera cam;
    
    public virtual void Start () {
        cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        
        // Type 1 gives bottom-left, 2 gives bottom-right; any other value leaves the position
        // unchanged.
        if (type==1) {
            transform.position = cam.ScreenToWorldPoint(new Vector3(0, 0, 8));
        } else if(type==2) {
            transform.position = cam.ScreenToWorldPoint(new Vector3(Screen.width, 0, 8));
        }
        
    }
}
