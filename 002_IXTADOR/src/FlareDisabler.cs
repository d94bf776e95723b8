/*
 * Shows the child lens flare only while this object's renderer is visible to a camera.
 */
using UnityEngine;

public class FlareDisabler : MonoBehaviour
{
	LensFlare flareRef;
	// Use this for initialization
	void Start ()
	{
		flareRef = GetComponentInChildren<LensFlare>();
	}
	
	void OnBecameVisible()
	{
		flareRef.gameObject.SetActive(true);
	}
	
	void OnBecameInvisible()
	{
		flareRef.gameObject.SetActive(false);
	}
}
