/*
 * Moves a camera that first flies in to a preset local pose, then lets the player orbit it around
 * a target by mouse drag or one-finger touch, eases it back to a stored offset when input stops,
 * blends it between a back pose and a top pose on request, and finally follows a ragdoll.
 * LateUpdate runs the fly-in step, then live rotation in the back or top state, then the pose
 * blend, then ragdoll following. posDiff and angleDiff hold the camera-minus-target offset that
 * reverting aims for, so SetUpDiffs runs again whenever the camera settles into a new pose.
 */
using UnityEngine;

public class KTCamera : MonoBehaviour
{
	public float speed;
	public Transform target;
	/// <summary>
	/// Camera local position minus target local position. RevertCamera adds it back to the target,
	/// and a zero value turns reverting off.
	/// </summary>
	Vector3 posDiff = Vector3.zero;
	/// <summary>
	/// Per-axis difference of local Euler angles. For example, 10 minus 350 gives -340, which
	/// Quaternion.Euler treats the same as 20.
	/// </summary>
	Vector3 angleDiff = Vector3.zero;
	
	public Vector3 targetPos;
	public Vector3 targetRotation;
	
	public Vector3 topTargetPos;
	public Vector3 topTargetRotation;
	
	Transform ragdoll;
	/// <summary>
	/// World-space offset from the ragdoll, captured in SetupForRagdoll.
	/// </summary>
	Vector3 rPosDiff = Vector3.zero;
	
	/// <summary>
	/// Set by each RotateCamera call and cleared once RevertCamera gets within 0.05 units of its
	/// goal.
	/// </summary>
	bool shouldRevert;
	
	[HideInInspector]
	public bool startingRotation;
	/// <summary>
	/// Once true, CheckForRagdollMovement overwrites the camera's world pose every frame.
	/// </summary>
	bool isIndependent;
	
	public bool changeZPos;
	public Transform targetTransform;
	
	bool shouldChangeZPos;
	
	Constants.CameraState state;
	Constants.CameraState targetState;
	
	Transform myTransform;
	
    void Start()
    {
		state = Constants.CameraState.kCameraStarting;
		startingRotation = true;
		
		myTransform = transform;
		
		SetUpDiffs();
		SetMinMaxPositions();
    }
	
	void SetUpDiffs()
	{
		// Uses local positions, so the offset depends on each object's parent. DeAttachCamera
		// recomputes it after reparenting.
		posDiff = new Vector3(myTransform.localPosition.x - target.localPosition.x, myTransform.localPosition.y - target.localPosition.y, myTransform.localPosition.z - target.localPosition.z);
		angleDiff = new Vector3(myTransform.localEulerAngles.x - target.localEulerAngles.x, myTransform.localEulerAngles.y - target.localEulerAngles.y, myTransform.localEulerAngles.z - target.localEulerAngles.z);
	}
	
	public void DisableStartingRotation()
	{
		// myTransform is cached again here because this public method does not depend on Start
		// having run.
		myTransform = transform;
		
		myTransform.localEulerAngles = targetRotation;
		myTransform.localPosition = targetPos;
		
		startingRotation = false;
		
		SetUpDiffs();
		SetMinMaxPositions();
		
		GameController.SharedController().player.CameraRotationComplete();
		// Entering kCameraBack is what allows live rotation in LateUpdate.
		state = Constants.CameraState.kCameraBack;
	}
	
    void LateUpdate()
    {
		if(target == null)
		{
			return;
		}
		
		bool done = GetToRotate();
		
		if(!done)
		{
			if(state == Constants.CameraState.kCameraBack || state == Constants.CameraState.kCameraTop)
			{
				CheckForLiveRotation();
			}
		}

		if(state == Constants.CameraState.kCameraRotating)
		{
			ChangeCameraAngles();
		}

		CheckForRagdollMovement();
	}
	
	bool GetToRotate()
	{
		bool done = false;
		
		if(startingRotation)
		{
			// A factor of deltaTime covers about 1/60 of the remaining distance per frame at 60
			// fps. That approach never lands exactly, hence the 0.1 snap below.
			myTransform.localPosition = Vector3.Slerp(myTransform.localPosition, targetPos, Time.deltaTime * 1f);
			float diff = Vector3.Distance(targetPos, myTransform.localPosition);
			
			// Rotation toward targetRotation, and switching fog on, start only within 25 units.
			if(diff <= 25)
			{
				if(!RenderSettings.fog)
				{
					RenderSettings.fog = true;
				}
				
				myTransform.localRotation = Quaternion.Lerp(myTransform.localRotation, Quaternion.Euler(targetRotation), Time.deltaTime * 1f);
				
				if(diff < 0.1f)
				{
					done = false;
					DisableStartingRotation();
				}
				else
				{
					done = false;
				}
				if(diff < 5)
				{
					// Within 5 units, any enabled CameraLookAt on this object is turned off.
					if(GetComponent<CameraLookAt>() && GetComponent<CameraLookAt>().enabled)
					{
						GetComponent<CameraLookAt>().enabled = false;
					}
				}
			}
			else
			{
				done = false;
			}
		}
		
		return done;
	}
	
	void CheckForPreDefinedRotation()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			// Fixed degrees per call: 2.5 on iPhone or Android, 1.0 elsewhere.
			myTransform.RotateAround(target.position, Vector3.down, 2.5f);
		}
		else
		{
			myTransform.RotateAround(target.position, Vector3.down, 1.0f);
		}
	}
	
	void CheckForLiveRotation()
	{
		if(startingRotation)
		{
			return;
		}
		
		if(Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
		{
			if(Input.GetMouseButton(0) && GameController.SharedController().UsingControls == false)
			{
				RotateCamera(Input.GetAxis("Mouse X"), false);
			}
			else if(posDiff != Vector3.zero && GameController.SharedController().UsingControls == false && shouldRevert)
			{
				RevertCamera();
			}
		}
		else
		{
			if(GameController.SharedController().UsingControls == false && Input.touchCount == 1)
			{
				Touch touch = Input.GetTouch(0);
				
				if(touch.phase == TouchPhase.Moved)
				{
					// A 10-pixel rightward drag gives -1, which RotateCamera scales to -20 × speed
					// degrees about down. That is the same turn as a rightward mouse move about
					// up.
					RotateCamera(-touch.deltaPosition.x * 0.1f, true);
				}
			}
			else if(posDiff != Vector3.zero && GameController.SharedController().UsingControls == false && shouldRevert)
			{
				RevertCamera();
			}
		}
	}
	
	void CheckForRagdollMovement()
	{
		if(isIndependent)
		{
			// Keeps the offset captured in SetupForRagdoll, in world space.
			Vector3 newPos = new Vector3(ragdoll.position.x + rPosDiff.x, ragdoll.position.y + rPosDiff.y, ragdoll.position.z + rPosDiff.z);
			myTransform.position = newPos;
			myTransform.LookAt(ragdoll.position);
		}
	}
	
	void DeAttachCamera()
	{
		myTransform.parent = GameController.SharedController().player.transform.parent;
		// The target becomes its own parent, and the offsets are re-measured against it.
		target = target.parent;
		SetUpDiffs();
	}
	
	void RotateCamera(float val, bool touch)
	{
		if(!GameController.SharedController().CanInteract || !GameController.SharedController().HasGameStarted)
		{
			return;
		}
		
		if(!shouldRevert)
		{
			// Offsets are refreshed only at the start of a drag, not while a revert is pending.
			SetMinMaxPositions();
		}
		
		Vector3 dir = Vector3.zero;
		
		Vector3 targetPosition = target.position;		
		
		if(touch)
		{
			dir = Vector3.down;
		}
		else
		{
			dir = Vector3.up;
		}
		
		if(changeZPos)
		{
			// With changeZPos set, the orbit pivot is targetTransform instead of target.
			targetPosition = targetTransform.position;
		}
		
		val *= 20;
		
		myTransform.RotateAround(targetPosition, dir, val * speed);
		
		// Starts the revert once input stops.
		shouldRevert = true;
	}
	
	void RevertCamera()
	{
		Vector3 desiredPos = new Vector3(target.localPosition.x + posDiff.x, target.localPosition.y + posDiff.y, target.localPosition.z + posDiff.z);
		myTransform.localPosition = Vector3.Lerp(myTransform.localPosition, desiredPos, Time.deltaTime * 3);
		
		Vector3 desiredRot = new Vector3(target.localEulerAngles.x + angleDiff.x, target.localEulerAngles.y + angleDiff.y, target.localEulerAngles.z + angleDiff.z);
		myTransform.localRotation = Quaternion.Slerp(myTransform.localRotation, Quaternion.Euler(desiredRot), Time.deltaTime * 3);
		
		float posDiffs = Vector3.Distance(myTransform.localPosition, desiredPos);
		
		// Only the position distance ends the revert, so the rotation may still be slightly short.
		if(posDiffs < 0.05f)
		{
			shouldRevert = false;
		}
	}
	
	void SetMinMaxPositions()
	{
	}
	
	void ChangeCameraAngles()
	{
		// This local shadows the field, which is why the next branch reads this.targetPos.
		Vector3 targetPos = Vector3.zero;
		Vector3 targetRot = Vector3.zero;
		// Any other targetState leaves both goals at zero.
		if(targetState == Constants.CameraState.kCameraBack)
		{
			targetPos = this.targetPos;
			targetRot = targetRotation;
		}
		else if(targetState == Constants.CameraState.kCameraTop)
		{
			targetPos = topTargetPos;
			targetRot = topTargetRotation;
		}
		
		myTransform.localPosition = Vector3.Lerp(myTransform.localPosition, targetPos, Time.deltaTime * 2);
		myTransform.localRotation = Quaternion.Lerp(myTransform.localRotation, Quaternion.Euler(targetRot), Time.deltaTime * 2);
		
		float diffs = Vector3.Distance(myTransform.localPosition, targetPos);
		if(diffs <= 0.1f)
		{
			// Adopts the new state and snaps, so reverting now returns to this pose.
			state = targetState;
			
			myTransform.localPosition = targetPos;
			myTransform.localEulerAngles = targetRot;
			
			SetUpDiffs();
			SetMinMaxPositions();
		}
	}
	
	public void SwitchCamera()
	{
		// Calls made while starting or rotating are ignored.
		if(state == Constants.CameraState.kCameraBack)
		{
			state = Constants.CameraState.kCameraRotating;
			targetState = Constants.CameraState.kCameraTop;
		}
		else if(state == Constants.CameraState.kCameraTop)
		{
			state = Constants.CameraState.kCameraRotating;
			targetState = Constants.CameraState.kCameraBack;
		}
	}
	
	public void SetupForRagdoll(Transform trg)
	{
		ragdoll = trg;
		rPosDiff = new Vector3(transform.position.x - trg.position.x, transform.position.y - trg.position.y, transform.position.z - trg.position.z);
		isIndependent = true;
	}
	
	public void RotateEndCamera()
	{
	}
}
