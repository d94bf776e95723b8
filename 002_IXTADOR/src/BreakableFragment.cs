/*
 * Destroys the fragment once no camera renders it anymore.
 */
using UnityEngine;

public class BreakableFragment : MonoBehaviour {
	
	void OnBecameInvisible(){
		Destroy(gameObject);
	}
}
