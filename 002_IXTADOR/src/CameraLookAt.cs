/*
 * Turns toward target in LateUpdate, after each frame's Update movement. It can also turn KTCamera
 * back on.
 */
using UnityEngine;

public class CameraLookAt : MonoBehaviour
{
	public Transform target;
	
	private Transform myTransform;
	// Use this for initialization
	void Start ()
	{
		myTransform = transform;
	}
	
	void LateUpdate()
	{
		myTransform.LookAt(target);
	}
	
	public void RevertToNormalCamera()
	{
		gameObject.GetComponent<KTCamera>().enabled = true;
	}
}
