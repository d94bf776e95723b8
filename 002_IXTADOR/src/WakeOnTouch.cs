/*
 * Keeps a physics body, and optionally its child bodies, asleep until something hits it hard
 * enough or an object tagged "Player" touches it. It then makes them non-kinematic with gravity. A
 * player touch also pushes the body away from the other object's position and spins it. With
 * resetPlacement on, a coroutine later returns the body to the pose stored in OnEnable once the
 * main camera is far away or looking away, leaving it asleep and ready to wake again. The
 * activated flag stops a second wake until then.
 */
using System.Collections;
using UnityEngine;


public class WakeOnTouch : MonoBehaviour
{
	// Wake child bodies if parent wakes?
	public bool	activateChildren	= true;
	// Force needed to awaken a body after a collision?
	public float	minForce		= 5.0f;
	/// <summary>
	/// Size of the impulse along the normalized push direction in Wake, applied only for player
	/// contact.
	/// </summary>
	public float	playerPushPower		= 10.0f;
	public float	playerTorquePower	= 10.0f;
	
	/// <summary>
	/// Set by Wake and cleared by OnEnable and DoResetPlacement. While it is true, OnCollisionEnter
	/// ignores all hits.
	/// </summary>
	private bool	activated		= false;
	
	// Should a removed body wait until it is far away from the player and outside its view before respawning
	// in the original position?
	public bool	resetPlacement		= false;
	// Original placement of body
	Vector3	originalPosition;
	Quaternion	originalRotation;
	// Parameter to how long the object must be far away before resetting
	static float resetUpdateStart	= 15.0f;
	static float resetUpdateInterval	= 1.0f;
	/// <summary>
	/// At -1 the heading test passes only when the camera points exactly away from the body,
	/// because a dot product of unit vectors is never below -1.
	/// </summary>
	static float resetHeading		= -1.0f;
	/// <summary>
	/// Compared against a squared distance so no square root is needed: 900 means 30 units.
	/// </summary>
	static float resetDistanceSq	= 30 * 30;


	/// <summary>
	/// Go into sleep mode, after this method is invoked.
	/// </summary>
	void  OnEnable ()
	{
		// Clearing activated on every enable lets a re-enabled body be woken by a new hit.
		activated = false;
		if(activateChildren)
		{
			// Iterate over child bodies and send to sleep
			foreach (Rigidbody t in GetComponentsInChildren<Rigidbody>())
			{
				// GetComponentsInChildren also returns this object's own Rigidbody, so the parent
				// is put to sleep here too.
				t.Sleep();
			}
		}
		else
		{
			// Without activateChildren, this branch needs a Rigidbody on this same object.
			Rigidbody me = GetComponent<Rigidbody>();
			me.Sleep();	
		}
		
		// Store original placement
		originalPosition = transform.position;
		// The pose is captured again on every enable, so DoResetPlacement returns the body to
		// where it was last enabled.
		originalRotation = transform.rotation;
	}
	
	
	/// <summary>
	/// Wake the object and its child objects.
	/// </summary>
	/// <param name='from'>
	/// Coordinates for where torque should pick up.
	/// </param>
	public void  Wake (Vector3 from)
	{
		// A plain wake with no push. The from point is then unused.
		Wake(from, false);
	}
	
	/// <summary>
	/// Wake the object, toghether with its attachments. Also add force of parameter addForce is true.
	/// </summary>
	/// <param name='from'>
	/// Point for where the torque is picked up, only used when addForce is true
	/// </param>
	/// <param name='addForce'>
	/// If set to <c>true</c> add force and torque to object.
	/// </param>
	public void  Wake (Vector3 from, bool addForce)
	{
		// Set own rigid body to dynamic
		Rigidbody me = GetComponent<Rigidbody>();
		if(me != null)
		{
			me.isKinematic = false;
			me.useGravity = true;
			
			if(addForce)
			{
				// Pushes away from the other object's position and slightly upward. Example: body
				// at (0,0,0) and from at (2,0,0) give (-2,1,0), which normalizes to about
				// (-0.89,0.45,0); times 10 that is an impulse of about (-8.9,4.5,0).
				me.AddForce((transform.position - from + Vector3.up).normalized * playerPushPower, ForceMode.Impulse);
				// The spin is always about world -X, whatever the push direction.
				me.AddTorque(Vector3.left * playerTorquePower , ForceMode.Impulse );
			}

		}

		// The children list includes this object's own body, so it is switched to dynamic again
		// here even when the step above already did it.
		if(activateChildren)
		{
			// Iterate over child bodies and set them dynamic
			foreach (Rigidbody t in GetComponentsInChildren<Rigidbody>())
			{
				   
				   t.isKinematic = false;
				   t.useGravity = true;
			}
		}
		
		// This object is activated, don't activate again
		activated = true;
		
		// Reset placement?
		if(resetPlacement)
			StartCoroutine( ResetIfAllowed() );
	}
	
	
	/// <summary>
	/// Raises the collision enter event. Wake if object is hit with enough speed
	/// or if the player hits it.
	/// </summary>
	/// <param name='collision'>
	/// Collision.
	/// </param>
	void  OnCollisionEnter ( Collision collision )
	{
		// Don't proceed if object is already activated or script is disabled
		if(!enabled || activated)
			return;
		

		// Player contact always wakes the body, whatever the speed, and adds the push. Any other
		// contact needs a relative speed of at least minForce (5 by default).
		bool playerControl = collision.gameObject.CompareTag("Player");
		if(playerControl || collision.relativeVelocity.magnitude >= minForce)
			Wake(collision.transform.position, playerControl);
	}
	
	IEnumerator  ResetIfAllowed ()
	{
		// The first check comes 15 seconds after waking, then one every second.
		yield return new WaitForSeconds(resetUpdateStart);
		
		while (true)
		{
			
			// If there is no view from, then we can't do anything...
			if(Camera.main == null)
				yield break;
			
			// Check distance
			// We don't travel the path or worry about whether the distance is far
			// because the chance of being outside of it is minimum
			Vector3 forward = transform.position - Camera.main.transform.position;
			float distanceSq = forward.sqrMagnitude;
			// Distance is tested before heading, so a far body resets whichever way the camera
			// faces.
			if( distanceSq >= resetDistanceSq )
			{
				DoResetPlacement();
				yield break;
			}
			
			// Check heading
			if( resetHeading >= -1.0f )
			{
				// forward points from the camera to the body. A dot product near -1 means the
				// camera looks away from it.
				float heading = Vector3.Dot( forward.normalized, Camera.main.transform.forward );
				if( heading <= resetHeading )
				{
					DoResetPlacement();
					yield break;
				}
			}
			
			yield return new WaitForSeconds(resetUpdateInterval);
		}
	
	}
	
	/// <summary>
	/// Restores this object's own pose and body only. Child bodies are not reset. It requires a
	/// Rigidbody on this object.
	/// </summary>
	private void  DoResetPlacement ()
	{
		// Reset orinal position
		transform.position = originalPosition;
		transform.rotation = originalRotation;

		// Set own rigid body to dynamic
		Rigidbody me = GetComponent<Rigidbody>();
		me.isKinematic = false;
		// Gravity is switched off and only turned back on by a later Wake, so after a reset the
		// body does not fall on its own.
		me.useGravity = false;
		
		// This object is not yet activated, it can be activated again
		activated = false;
		// Sleeping after the teleport keeps the body still until the next qualifying collision
		// wakes it.
		me.Sleep();
	}
	
}
