/*
 * Plays this object's AudioSource at the stored SFX volume when the player hits it, and makes its
 * Rigidbody kinematic while no camera sees it, restoring physics once it is visible again.
 */
using UnityEngine;

public class Trunk : MonoBehaviour 
{	
	void OnCollisionEnter (Collision other) 
	{
		if (other.gameObject.CompareTag ("Player"))
		{
			if (GetComponent<AudioSource> ())
			{
				GetComponent<AudioSource> ().volume = Controller.GetSFXValue ();
				GetComponent<AudioSource> ().Play ();
			}
		}
	}

	void OnBecameInvisible ()
	{
		ToggleRigidbodyKinematic (true);
	}

	void OnBecameVisible ()
	{
		ToggleRigidbodyKinematic (false);
	}

	void ToggleRigidbodyKinematic (bool isKinematic)
	{
		if (GetComponent<Rigidbody> ())
		{
			GetComponent<Rigidbody> ().isKinematic = isKinematic;
		}
	}
}
