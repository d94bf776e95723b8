/*
 * Turns the object from mouse movement every frame. Depending on axes it applies yaw from Mouse X,
 * pitch from Mouse Y, or both. Pitch is kept in rotationY and clamped between minimumY and
 * maximumY, and holding F pauses all looking.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour {

    public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }
    public RotationAxes axes = RotationAxes.MouseXAndY;
    public float sensitivityX = 15f;
    public float sensitivityY = 15f;
 
    public float minimumX = -360f;
    public float maximumX = 360f;
 
    public float minimumY = -60f;
    public float maximumY = 60f;
 
    /// <summary>
    /// Pitch is accumulated here instead of being read back from localEulerAngles. Those angles
    /// come back as 0 to 360, so -10 would read as 350 and the clamp would snap it to 60.
    /// </summary>
    float rotationY = 0f;

	void Update ()
	{	
		
		// While F is held the method returns before reading the mouse, so the view stays fixed.
		if(Input.GetKey(KeyCode.F))
		{
			return;
		}
		
        if (axes == RotationAxes.MouseXAndY) {
			float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX;
			
			rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
			// Pitch is negated because Unity's positive X rotation tilts the view down. Moving the
			// mouse up therefore looks up, and roll is always forced to 0.
			transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
		}
		else if (axes == RotationAxes.MouseX) {
			transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX, 0);
		}
		else {
			rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
			transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
		}
	}
	
	void Start ()
	{
		// Make the rigid body not change rotation
		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
	}
}
