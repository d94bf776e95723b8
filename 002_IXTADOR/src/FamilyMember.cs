/*
 * A companion that stays locked until the player touches it, then runs home and can be sent by
 * Help to chase a target Transform, attack it and run back. FixedUpdate drives rigidbody velocity
 * for the current state. Update sidesteps living enemies and Tree-tagged objects found by a
 * forward raycast, tilts the body to the ground and eases the model's height. Every state change
 * goes through SetStateAndAnim, which will not leave Dead or Attacking unless forced, so
 * BecomeIdle(true, …) is how attacks end. Unlock and death flags are kept in Controller, and
 * MateKilled is only heard after RegisterDelegate.
 */
using UnityEngine;
using System.Collections.Generic;

public class FamilyMember : MonoBehaviour
{
	public GameObject model; //reference to the main mesh object
	public Transform homeTransform;
	/// <summary>
	/// Local Y the model is eased to while running (SetFlyingPos); it is ignored when canFly is
	/// false.
	/// </summary>
	public float flyingModelYPos = 1.5f;
	public float runAnimSpeed = 1f;
	public AudioSource speakSource;
	public EnergyBar energyBar;
	/// <summary>
	/// Key for Controller's unlock, kill and egg records; values 1 to 4 also pick the side offset
	/// in SetHelpingPosition.
	/// </summary>
	public int familyNumber;
	public bool canFly = true;
	public float speed;
	public float normalModelYPos;
	/// <summary>
	/// Seconds after GoBackHome during which the run home keeps its current heading; 0 turns this
	/// off.
	/// </summary>
	public float ignoreDirectionDelay = 0;
	/// <summary>
	/// When false, Help returns false at once and the member never joins a fight.
	/// </summary>
	public bool isHelpful;
	
	Transform myTransform; //reference to transform component
	Transform targetTransform;
	Rigidbody myRigidBody;
	Constants.FamilyMemberState state;
	/// <summary>
	/// State saved by ChangeDirection and restored once nothing blocks the way.
	/// </summary>
	Constants.FamilyMemberState prevState;
	List<string> animations; //holds the name of all the animations
	bool canHelp;
	bool isGrounded;
	bool isHelping;
	bool canReturnBack;
	bool isDead;
	bool isIgnoringDirection;
	/// <summary>
	/// Frame counter; RotateOnSlope casts its ray only on every fifth frame.
	/// </summary>
	int raycastCount = 1;
	float inAirTime;
	/// <summary>
	/// Non-negative distance from the target, along targetDirection, that the member runs to.
	/// </summary>
	float posChangeVal;
	float targetModelYPos;
	/// <summary>
	/// Only x and y are used; z is always taken as 1 when building the run point.
	/// </summary>
	Vector3 targetDirection;
	Renderer childRenderer;
	
	#region Main Loops
	void Start() {
		myTransform = transform;
		myRigidBody = GetComponent<Rigidbody>();
		animations = new List<string>();
		// Must run before any index into animations; every index used here refers to this list's
		// order.
		GetAllAnimations();
		// Clips 1 and 2 are scaled by runAnimSpeed; clip 2 is the one played in every running
		// state.
		model.GetComponent<Animation>()[animations[2]].speed = runAnimSpeed;
		model.GetComponent<Animation>()[animations[1]].speed = runAnimSpeed;
		
		EnergyBarToolkit.FilledRendererUGUI fillRenderer = energyBar.gameObject.GetComponent<EnergyBarToolkit.FilledRendererUGUI>();
		if (fillRenderer.spriteBarColor != Color.green) {
			fillRenderer.spriteBarColor = Color.green;
		}
		// The bar runs from 0 to 100, starts full and stays hidden.
		energyBar.SetValueMax(100);
		energyBar.SetValueMin(0);
		energyBar.SetValueCurrent(100);
		energyBar.gameObject.SetActive(false);
		
		// Set to Free first because BecomeIdle does nothing while the state is already Idle.
		state = Constants.FamilyMemberState.kFamilyMemberFree;
		
		SetGroundedPos();
		
		if (Controller.IsFamilyMemberUnlocked(familyNumber)) {
			// An unlocked member starts at home, facing the player's yaw.
			myTransform.position = homeTransform.position;
			myTransform.eulerAngles = new Vector3(myTransform.eulerAngles.x, GameController.SharedController().player.transform.localEulerAngles.y, myTransform.eulerAngles.z);
			canHelp = true;
			BecomeIdle(false, true);
			// A killed member keeps the Idle state but isDead stops all FixedUpdate work, and clip
			// 6 is shown.
			isDead = Controller.IsFamilyMemberKilled(familyNumber);
			if (isDead) {
				energyBar.gameObject.SetActive(false);
				PlayAnimation(6);
			}
			Invoke("HideMapIcon", 0.25f);
		}
		else {
			canHelp = false;
			BecomeIdle();
			energyBar.gameObject.SetActive(false);
		}
		
		isGrounded = true;
		isHelping = false;
		canReturnBack = false;
		childRenderer = GetComponentInChildren<Renderer>();
		
		if (speakSource)
		{
			speakSource.volume = Controller.GetSFXValue();
		}
		
		// Registration is deferred by 0.25 s; OnDestroy removes the handler, and removing one that
		// was never added has no effect.
		Invoke("RegisterForVolumeEvents", 0.25f);
	}
	
	void OnDestroy()
	{
		UnRegisterForVolumeEvents();
	}
	
	void RegisterForVolumeEvents()
	{
		GameController.SharedController().soundManager.AdjustVolume += new SoundManager.SoundDelegate(HandleAdjustVolume);
	}
	
	void UnRegisterForVolumeEvents()
	{
		GameController.SharedController().soundManager.AdjustVolume -= new SoundManager.SoundDelegate(HandleAdjustVolume);
	}
	
	void HandleAdjustVolume(float volume)
	{
		if (speakSource)
		{
			speakSource.volume = volume;
		}
	}
	
	void Update() {
		// The obstacle check runs only while moving toward a target, running home or sidestepping.
		if (state == Constants.FamilyMemberState.kFamilyMemberRunning || state == Constants.FamilyMemberState.kFamilyMemberRunningBack || state == Constants.FamilyMemberState.kFamilyMemberChangingDirection) {
			CheckInFront();
		}
		RotateOnSlope();
		UpdateAirTime();
		
		// Moves the model a fraction deltaTime*10 of the way to targetModelYPos each frame, about
		// 17% of the gap at 60 fps.
		model.transform.localPosition = Vector3.Lerp(model.transform.localPosition, new Vector3(model.transform.localPosition.x, targetModelYPos, model.transform.localPosition.z), Time.deltaTime * 10);
	}
	
	void FixedUpdate() {
		if (isDead) {
			return;
		}
		
		if (state == Constants.FamilyMemberState.kFamilyMemberRunning) {
			Vector3 movementVector = Vector3.zero;
			// Run point is posChangeVal along the target's local (x, y, 1); for direction (0,0)
			// and posChangeVal 3, that is 3 units ahead of the target's forward.
			Vector3 targetPos = targetTransform.position + targetTransform.TransformDirection(new Vector3(targetDirection.x, targetDirection.y, 1f)) * posChangeVal;
			float attackDistance = 4f;
			float currentDistance = Vector3.Distance(targetPos, myTransform.position);
			
			// Within 4 units the member stops, faces the target, halts the enemy and enters
			// Attacking, which only a forced BecomeIdle ends.
			if (currentDistance < attackDistance) {
				myRigidBody.velocity = Vector3.zero;
				myTransform.LookAt(targetTransform);
				targetTransform.GetComponent<Enemy>().Stop();
				SetStateAndAnim(Constants.FamilyMemberState.kFamilyMemberAttacking, 3, false);
				SetGroundedPos();
			}
			else {
				Vector3 fromToVec = Vector3.Normalize(targetPos - myTransform.position);
				fromToVec.y = 0;
				myTransform.forward = Vector3.Slerp(myTransform.forward, fromToVec, Time.fixedDeltaTime * 5);
				// Velocity is speed*fixedDeltaTime, cut to 75% inside 10 units; speed 500 at a
				// 0.02 s step gives 10 units/s, then 7.5.
				if (currentDistance < 10) {
					movementVector = myTransform.forward * speed * 0.75f * Time.fixedDeltaTime;
				}
				else {
					movementVector = myTransform.forward * speed * Time.fixedDeltaTime;
				}
				// Keeps the rigidbody's vertical velocity so gravity still acts.
				movementVector.y = myRigidBody.velocity.y;
				myRigidBody.velocity = movementVector;
			}
		}
		else if (state == Constants.FamilyMemberState.kFamilyMemberAttacking) {
			// canReturnBack is set by Help, so the 6-second ReturnBack timer is armed once per
			// help; CancelInvoke keeps timers from stacking.
			if (canReturnBack) {
				canReturnBack = false;
				CancelInvoke("ReturnBack");
				Invoke("ReturnBack", 6f);
			}
			myRigidBody.velocity = Vector3.zero;
			if (targetTransform.gameObject.activeSelf && targetTransform.GetComponent<Enemy>().State != Constants.EnemyState.kEnemyDead) {
				// Deals 5% of the player's DamageValue every physics step, cut to an int: 100
				// gives 5 a step, while anything under 20 gives 0.
				bool isDead = targetTransform.GetComponent<Enemy>().ApplyDamage((int)(GameController.SharedController().player.DamageValue * 0.05f));
				if (isDead) {
					BecomeIdle(true, false);
				}
			}
			else {
				BecomeIdle(true, false);
			}
		}
		else if (state == Constants.FamilyMemberState.kFamilyMemberRunningBack) {
			Vector3 movementVector = Vector3.zero;
			Vector3 targetPos = homeTransform.position;
			float minimumDistance = 2f;
			float currentDistance = Vector3.Distance(targetPos, myTransform.position);
			
			// Within 2 units of home it goes idle without forcing, which RunningBack allows.
			if (currentDistance < minimumDistance) {
				BecomeIdle();
			}
			else {
				if (!isIgnoringDirection) {
					Vector3 fromToVec = Vector3.Normalize(targetPos - myTransform.position);
					fromToVec.y = 0;
					myTransform.forward = Vector3.Slerp(myTransform.forward, fromToVec, Time.fixedDeltaTime * 5);
				}
				movementVector = myTransform.forward * speed * Time.fixedDeltaTime;
				movementVector.y = myRigidBody.velocity.y;
				myRigidBody.velocity = movementVector;
			}
		}
		else if (state == Constants.FamilyMemberState.kFamilyMemberChangingDirection) {
			// While sidestepping, a dead or inactive target ends the chase with a forced idle.
			if (targetTransform) {
				if (targetTransform.gameObject.activeSelf) {
					bool isDead = targetTransform.GetComponent<Enemy>().IsHealthZero;
					if (isDead) {
						BecomeIdle(true, false);
					}
				}
				else {
					BecomeIdle(true, false);
				}
			}
		}
		else if (state == Constants.FamilyMemberState.kFamilyMemberIdle) {
			// Called every step, but PlayAnimation only crossfades when clip 0 is not already
			// playing.
			PlayAnimation(0);
		}
	}
	
	void OnCollisionEnter(Collision other) {
		if (other.transform.CompareTag("Player")) {
			Unlock();
		}
		else if (other.gameObject.CompareTag("Terrain") || other.gameObject.CompareTag("Water")) {
			// Landing on Terrain or Water resets the air timer that UpdateAirTime advances.
			isGrounded = true;
			inAirTime = 0f;
		}
	}
	
	void OnCollisionExit(Collision other) {
		if (other.gameObject.CompareTag("Terrain") || other.gameObject.CompareTag("Water")) {
			isGrounded = false;
		}
	}
	#endregion
	
	#region Helper Functions
	void SetFlyingPos() {
		if (canFly) {
			targetModelYPos = flyingModelYPos;
		}
	}
	
	void SetGroundedPos() {
		if (canFly) {
			targetModelYPos = normalModelYPos;
		}
	}
	
	void CheckInFront() {
		RaycastHit hit;
		// The ray starts a quarter of the collider's height below its centre and reaches 2 units
		// ahead.
		float zOffset = -(GetComponent<Collider>().bounds.extents.y/2);
		bool hasHit = Physics.Raycast(new Vector3(GetComponent<Collider>().bounds.center.x, GetComponent<Collider>().bounds.center.y + zOffset, GetComponent<Collider>().bounds.center.z), transform.forward, out hit, 2f);
		if (hasHit) {
			if (hit.transform.GetComponent<Enemy>() || hit.transform.CompareTag("Tree")) {
				if (hit.transform.gameObject != this.gameObject) {
					if (hit.transform.GetComponent<Enemy>()) {
						if (hit.transform.GetComponent<Enemy>().State != Constants.EnemyState.kEnemyDead) {
							ChangeDirection(hit);
						}
						else {
							// A dead enemy in the way restores the saved state, then re-checks
							// whether the chased target is still alive.
							state = prevState;
							if (state == Constants.FamilyMemberState.kFamilyMemberIdle) {
								SetStateAndAnim(state, 0, false);
								SetGroundedPos();
							}
							else if (state == Constants.FamilyMemberState.kFamilyMemberAttacking) {
								SetStateAndAnim(state, 3, false);
								SetGroundedPos();
							}
							if (targetTransform.gameObject.activeSelf) {
								bool isDead = targetTransform.GetComponent<Enemy>().IsHealthZero;
								if (isDead) {
									BecomeIdle(true, false);
								}
							}
							else {
								BecomeIdle(true, false);
							}
						}
					}
					else {
						ChangeDirection(hit);
					}
				}
			}
		}
		else {
			// With nothing ahead, sidestepping ends by restoring prevState; in other states the
			// target is re-checked.
			if (state == Constants.FamilyMemberState.kFamilyMemberChangingDirection) {
				state = prevState;
			}
			else {
				if (targetTransform) {
					if (targetTransform.gameObject.activeSelf) {
						bool isDead = targetTransform.GetComponent<Enemy>().IsHealthZero;
						if (isDead) {
							BecomeIdle(true, false);
						}
					}
					else {
						BecomeIdle(true, false);
					}
				}
			}
		}
	}
	
	void ChangeDirection(RaycastHit hit) {
		// prevState is saved only on entry, so repeated hits don't overwrite it with
		// ChangingDirection.
		if (state != Constants.FamilyMemberState.kFamilyMemberChangingDirection) {
			prevState = state;
			state = Constants.FamilyMemberState.kFamilyMemberChangingDirection;
		}
		Vector3 localPos = myTransform.InverseTransformPoint(hit.transform.position);
		Vector3 changeVal = Vector3.zero;
		
		// An obstacle with positive local x is on the right, so the shift is to the left, and the
		// other way round.
		if (localPos.x > 0) {
			changeVal = -myTransform.right;
		}
		else {
			changeVal = myTransform.right;
		}
		
		// Sets the position directly, moving deltaTime*5 of one unit sideways per call, about 0.08
		// at 60 fps.
		myTransform.position = Vector3.Lerp(myTransform.position, myTransform.position + changeVal, Time.deltaTime * 5);
	}
	
	void GoBackHome() {
		// Lifts the position freeze that BecomeIdle applies, so velocity can move the body again.
		myRigidBody.constraints = RigidbodyConstraints.FreezeRotation;
		myRigidBody.velocity = Vector3.zero;
		if (ignoreDirectionDelay > 0) {
			isIgnoringDirection = true;
			Invoke("StopIgnoringDirection", ignoreDirectionDelay);
		}
		// Goes through SetStateAndAnim, so from Attacking this call changes nothing.
		SetStateAndAnim(Constants.FamilyMemberState.kFamilyMemberRunningBack, 2, false);
		SetFlyingPos();
		HideMapIcon();
	}
	
	void StopIgnoringDirection() {
		isIgnoringDirection = false;
	}
	
	void HideMapIcon() {
		if (GetComponent<bl_MiniMapItem>()) {
			GetComponent<bl_MiniMapItem>().DestroyItem(true);
		}
	}
	
	float GetMoveDownValue() {
		// Returns -1, or -5 once airborne for more than 0.25 s.
		float moveY = -1f;
		if (inAirTime > 0.25f) {
			moveY = -5f;
		}
		return moveY;
	}
	
	void UpdateAirTime() {
		if (!isGrounded) {
			inAirTime += Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Does nothing in Idle or Dead; isForced is passed on so a forced call can end Attacking.
	/// Position and rotation are frozen when it runs.
	/// </summary>
	public void BecomeIdle(bool isForced = false, bool isStart = false) {
		if (state != Constants.FamilyMemberState.kFamilyMemberIdle && state != Constants.FamilyMemberState.kFamilyMemberDead) {
			int idleAnim = 0;
			SetStateAndAnim(Constants.FamilyMemberState.kFamilyMemberIdle, idleAnim, isForced);
			SetGroundedPos();
			myRigidBody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePosition;
		}
	}
	
	void Unlock() {
		// Runs only once: from Idle, before canHelp is set and before Controller records the
		// unlock.
		if (state == Constants.FamilyMemberState.kFamilyMemberIdle && !canHelp && !Controller.IsFamilyMemberUnlocked(familyNumber)) {
			canHelp = true;
			bool isAllFamilyFound = Controller.UnlockFamilyMember(familyNumber);
			
			// Show a tip text if they all are found
			if (isAllFamilyFound) {
				GameController.SharedController().ShowTipText("All Family Members Found!", 3f);
			}
			
			// Egg slots 1 and 3 are each family's first egg slot in FamilyPanel's numbering (1-2
			// family 1, 3-4 family 2).
			if (familyNumber == 1) {
				Controller.SetEggLayTime(1, 0);
			}
			else if (familyNumber == 2) {
				Controller.SetEggLayTime(3, 0);
			}
			GameController.SharedController().soundManager.PlayClanFoundSound();
			GameController.SharedController().bonfireController.ActivateItemsForFamily(familyNumber);
			GoBackHome();
		}
	}
	
	void RotateOnSlope() {
		// perform a raycast to see if we are on a slope
		if (raycastCount % 5 == 0) {
			RaycastHit hit;
			Ray ray = new Ray(GetComponent<Collider>().bounds.center, Vector3.down);
			if (Physics.Raycast(ray, out hit, GetComponent<Collider>().bounds.extents.y * 2)) {
				if (hit.transform.tag.Equals("Terrain") || hit.transform.tag.Equals("Water")) {
					Quaternion rotation = Quaternion.FromToRotation(transform.up, hit.normal) * myTransform.rotation;
					rotation.eulerAngles = new Vector3(rotation.eulerAngles.x, rotation.eulerAngles.y, myTransform.eulerAngles.z);
					myTransform.rotation = Quaternion.Lerp(myTransform.rotation, rotation, Time.deltaTime * 2);
				}
				else {
					myTransform.localEulerAngles = new Vector3(0, myTransform.localEulerAngles.y, 0);
				}
			}
		}
		raycastCount++;
	}

	//get all animations associated to the character - add them to 'animations' array
	void GetAllAnimations() {
		// List order follows the Animation component's states; indices 0 (idle), 2 (running), 3
		// (attacking) and 6 (killed) depend on it.
		foreach (AnimationState pState in model.GetComponent<Animation>()) {
			animations.Add(pState.name); //add the animation to the 'animations' array
		}
	}

	float SetStateAndAnim(Constants.FamilyMemberState newState, int animNumber, bool isForcing = false) {
		// Changes state if it differs and the current one is neither Dead nor Attacking, or if
		// forcing and not Dead; returns the clip length, or -1 when refused.
		if ((state != newState && state != Constants.FamilyMemberState.kFamilyMemberDead && state != Constants.FamilyMemberState.kFamilyMemberAttacking) || (isForcing && state != Constants.FamilyMemberState.kFamilyMemberDead)) {
			state = newState;
			return PlayAnimation(animNumber);
		}
		return -1f;
	}
	
	//play the animation
	float PlayAnimation(int index) {
		// Skips the crossfade if the clip is already playing, yet returns its length either way.
		if (!model.GetComponent<Animation>().IsPlaying(animations[index])) { //if that animation is not already playing
			model.GetComponent<Animation>().CrossFade(animations[index]); //play the animation
		}
		return model.GetComponent<Animation>().GetClip(animations[index]).length;
	}
	
	void KillMate()
	{
		// Unsubscribes first so a repeated MateKilled event doesn't run this again; isDead then
		// halts FixedUpdate, and the state itself is left as is.
		UnRegisterDelegate();
		
		isDead = true;
		PlayAnimation(6);
		Controller.KillFamilyMember(familyNumber);
	}
	
	void UnRegisterDelegate()
	{
		GameController.SharedController().MateKilled -= new GameController.MateDelegate(KillMate);
	}
	
	void SetHelpingPosition() {
		float posX = 0f;
		// Spreads members sideways by family: 1 → -0.3, 2 → -0.1, 3 → 0.1, 4 → 0.3, other values
		// 0.
		switch (familyNumber)
		{
		case 1:
			posX = -0.3f;
			break;
		case 2:
			posX = -0.1f;
			break;
		case 3:
			posX = 0.1f;
			break;
		case 4:
			posX = 0.3f;
			break;
		}
		// Scaled by 75, family 1 gets (-22.5, 0, -75) in the player's space, 75 units behind; from
		// a height of 200 a downward ray drops it on the first surface hit, and with no hit it
		// stays put.
		Vector3 finalPos = GameController.SharedController().player.transform.TransformPoint(new Vector3(posX, 0f, -1) * 75f);
		finalPos.y = 200;
		RaycastHit hit;
		if (Physics.Raycast(finalPos, Vector3.down, out hit)) {
			myTransform.position = hit.point;
		}
	}
	#endregion
	
	#region Public Fields
	public bool CanHelp {
		get {
			return canHelp;
		}
	}
	#endregion
	
	#region Public Funtions
	public void ReturnBack() {
		// Acts only during a help and clears the flag first, so a second call does nothing.
		if (isHelping) {
			isHelping = false;
			GoBackHome();
		}
	}
	
	/// <summary>
	/// Returns true only when the member was moved behind the player, which tells the caller to
	/// show a map icon; it returns false if it can't help or is busy.
	/// </summary>
	public bool Help(float pChangeVal, Vector3 direction, Transform myTarget) {
		if (!isHelpful) {
			return false;
		}
		bool showMapIcon = false;
		if (canHelp) {
			// Only an idle member or one running home accepts a new target.
			if (state == Constants.FamilyMemberState.kFamilyMemberIdle || state == Constants.FamilyMemberState.kFamilyMemberRunningBack) {
				myRigidBody.constraints = RigidbodyConstraints.FreezeRotation;
				pChangeVal = Mathf.Abs(pChangeVal);
				posChangeVal = pChangeVal;
				
				float playerDist = Vector3.Distance(myTransform.position, GameController.SharedController().player.transform.position);
				// A member more than 20 units away that no camera sees is moved behind the player
				// first.
				if (playerDist > 20f && childRenderer && !childRenderer.isVisible) {
					showMapIcon = true;
					SetHelpingPosition();
				}
				
				targetDirection = direction;
				targetTransform = myTarget;
				SetStateAndAnim(Constants.FamilyMemberState.kFamilyMemberRunning, 2, false);
				SetFlyingPos();
				isHelping = true;
				canReturnBack = true;
			}
		}
		return showMapIcon;
	}
	
	public void ApplyDamage() {
		
	}
	
	public void RegisterDelegate()
	{
		// Removing first means repeated calls never subscribe KillMate twice.
		UnRegisterDelegate();
		GameController.SharedController().MateKilled += new GameController.MateDelegate(KillMate);
	}
	
	public bool IsHelping {
		get {
			return isHelping;
		}
	}
	
	public bool CanBeAttacked()
	{
		return Controller.IsFamilyMemberUnlocked(familyNumber) && !isDead;
	}
	#endregion
}
