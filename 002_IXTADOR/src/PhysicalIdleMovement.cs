/*
 * Patrols a Rigidbody back and forth between two points set by InitMovement, moveDistance ahead of
 * and behind its current position. FixedUpdate drives velocity along the facing direction, and
 * Update turns it around near the current target. StopMovement freezes the body; ResumeMovement
 * either continues the patrol or, if stopping forbade resuming, starts it again from the current
 * position. InitMovement must run first, and it needs an Enemy component for speed.
 */
using UnityEngine;

public class PhysicalIdleMovement : MonoBehaviour 
{
	public float moveDistance = 15f;
	private const int minCheckDistance = 10;

	private Rigidbody myRigidbody;
	private Transform myTransform;
	private Vector3 targetPos1;
	private Vector3 targetPos2;
	private Vector3 targetPos;
	private bool canMove;

	private bool canResume = true;
	private int speed;

	private void Start () 
	{
	}
		
	private void Update () 
	{
		if(canMove)
		{
			float distance = Vector3.Distance(myTransform.position, targetPos);
			
			// With moveDistance 15 and a check distance of 10, the object turns about 5 units past
			// its starting point, not at the end point.
			if(distance<minCheckDistance)
			{
				ChangeDirection();
			}
		}
	}

	private void FixedUpdate () 
	{
		if(canMove)
		{
			// In FixedUpdate, Time.deltaTime is the fixed step, so speed 100 with a 0.02 s step
			// gives 2 units/s.
			Vector3 myVelocity = myTransform.forward * speed * Time.deltaTime;
			myVelocity.y = myRigidbody.velocity.y;
			// Any vertical velocity above -2, including upward, becomes -2, which keeps the body
			// pressed downward.
			if(myVelocity.y > -2)
			{
				myVelocity.y = -2;
			}
			myRigidbody.velocity = myVelocity;
		}
	}

	private void ChangeDirection () 
	{
		// Flips the facing direction, and the target with it, so that forward-based velocity heads
		// toward the new target.
		myTransform.forward = -myTransform.forward;
		
		if(targetPos == targetPos1)
		{
			targetPos = targetPos2;
		}
		else
		{
			targetPos = targetPos1;
		}
	}

	public void InitMovement () 
	{
		enabled = true;

		if(myRigidbody == null)
		{
			myRigidbody = GetComponent<Rigidbody>();
		}
		
		if(myTransform == null)
		{
			myTransform = transform;
		}
		
		myRigidbody.constraints = RigidbodyConstraints.FreezeRotation;
        
		// The targets are world points taken from the pose at call time, so re-initializing
		// recentres the patrol.
		targetPos1 = myTransform.TransformPoint(Vector3.forward * moveDistance);
		targetPos2 = myTransform.TransformPoint(Vector3.back * moveDistance);
		targetPos = targetPos1;
		speed = GetComponent<Enemy>().speed;
		canMove = true;
	}


	public void ResumeMovement () 
	{
		enabled = true;

		if(canResume)
		{
			canMove = true;
			myRigidbody.constraints = RigidbodyConstraints.FreezeRotation;
		}
		else
		{
		// Re-initializing rebuilds the targets around wherever the object stopped.
		InitMovement();
		}
	}

	public void StopMovement (bool canResume) 
	{
		enabled = false;

		this.canResume = canResume;
		canMove = false;
		myRigidbody.velocity = Vector3.zero;
		// Freezes both position and rotation so the body cannot drift while stopped.
		myRigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionX;
	}
}
