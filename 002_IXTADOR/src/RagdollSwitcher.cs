/*
 * Switches physics for an object and its active children: enabling turns all their colliders on
 * and rigidbodies non-kinematic; disabling reverses both.
 */
using UnityEngine;

public class RagdollSwitcher : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	// Enables or disables ragdoll
	public void EnableRagdoll(bool enable)
	{
		Rigidbody[] rigidBodies = gameObject.GetComponentsInChildren<Rigidbody>();
		Collider[] colliders = gameObject.GetComponentsInChildren<Collider>();
		
		foreach (Collider col in colliders)
		{
			col.enabled = enable;
		}
		for (int i=0; i<rigidBodies.Length; i++)
		{
			rigidBodies[i].isKinematic = !enable;
		}
	}
}
