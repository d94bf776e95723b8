/*
 * Runs one enemy as a state machine held in the private state field (free, idle, running, changing
 * direction, forced direction change, attacking, dead), driven by Unity collision and trigger
 * callbacks, Update and FixedUpdate. Reset caches the transform, rigidbody and renderer and
 * refills health, and Init then drops the enemy onto terrain or water, makes it idle and disables
 * its physics; Init reads those cached references, so Reset must run first. Provoked switches it
 * to running, DoPhysics steers it toward the player or an assigned mate, and CheckForAttack
 * switches to attacking and schedules repeated DecreasePlayerHealth ticks. ApplyDamage lowers
 * health and calls Die at zero, after which Remove deactivates the object. Several
 * Invoke-scheduled callbacks (idle animation chain, removal check, damage ticks, ragdoll) run
 * later and check state before acting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Expects a Collider, a BoxCollider and a Rigidbody on this object and an Animation component on
/// model, since the methods below fetch them with GetComponent without null checks.
/// </summary>
public class Enemy : MonoBehaviour {
	
	[Header ("Components")]
	public GameObject model;
	/// <summary>
	/// Reset moves this point to the collider's center height plus the same offset that
	/// CheckInFront uses for its linecast start, so the line runs roughly level.
	/// </summary>
	public Transform lineCastEnd;
	/// <summary>
	/// When false, DoPhysics leaves the rigidbody velocity alone and PlayAttackAnim plays the
	/// running clip instead of an attack clip.
	/// </summary>
	public bool canRun = true;
	
	[Header ("Movement Values")]
	public Constants.EnemyType type;
	public Constants.ExtraType extra;	
	/// <summary>
	/// Attacking enemies chase the target directly in DoPhysics and run CheckForAttack in Update;
	/// others steer with CalculateMoveDirection. It also shortens the removal check period from 5
	/// to 2 seconds in Init.
	/// </summary>
	public bool canAttack;
	/// <summary>
	/// Init sets this to 0 when Constants.canAttack is false. Each damage tick applies half of it
	/// with integer division, so 25 deals 12.
	/// </summary>
	public int damageValue;	
	public bool isSmall;
	/// <summary>
	/// Scales the upward linecast offset for small enemies, e.g. extents.y 1 and multiplier 2 puts
	/// the offset 1 unit above the collider center.
	/// </summary>
	public int smallColliderMultiplier = 1;
	/// <summary>
	/// These enemies reset and initialise themselves in Start, stay active after Reset, skip the
	/// ground placement raycast and distance removal, and are not reported to ReduceEnemies on
	/// removal.
	/// </summary>
	public bool isColliderTriggerEnemy;
	public bool canColliderTriggerEnemyBeAttacked;
	public int speed = 0;
	public float runAnimSpeed = 0f;
	public float attackAnimSpeed = 1f;
	/// <summary>
	/// The attack range is this plus Constants.attackAddValue; an attack is dropped only once the
	/// distance reaches twice that range.
	/// </summary>
	public float distanceCheckValue= 10.0f;
	/// <summary>
	/// Shared by every path in this class; callbacks scheduled with Invoke read it to decide
	/// whether to still act.
	/// </summary>
	private Constants.EnemyState state = Constants.EnemyState.kEnemyFree;
	public float normalModelYPos = 0f;
	public bool canFly = false;
	/// <summary>
	/// Local Y the model eases toward while running or attacking on water, for enemies with canFly
	/// set.
	/// </summary>
	public float flyingModelYPos = 1f;
	public bool canDrown = false;
	public string deadEnemyLayerName = "EnemyDead";
	public string originalEnemyLayerName = "Enemy";
	/// <summary>
	/// Looked up from GameController in Reset and used only to count kills in UpdateStats.
	/// </summary>
	private int typeNumber = 0;
	/// <summary>
	/// Update lerps the model's local Y toward this at rate deltaTime*2; at 50 fps that closes
	/// about 4% of the gap per frame.
	/// </summary>
	private float targetModelYPos = 0f;
	
	
	[Header ("Health Values")]
	public int maxHealth = 80;
	public int rewardValue = 60;
	/// <summary>
	/// Refilled to maxHealth only by Reset; ApplyDamage can push it below zero.
	/// </summary>
	private int health = 0;
	public EnergyBar energyBar;
	private Renderer enemyRenderer;
	
	[Header ("Enemy Idle Animations")]
	public string[] idleAnimName;
	
	[Header ("Enemy General Animations")]
	public string deathAnimName;
	public string runningAnimName;
	public string attackAnimName;
	public string specialAttackName;
	public string swimAnimName = "Swim";
	
	[Header ("Blood Effects")]
	public GameObject bloodEffect;	
	public GameObject dieEffect;	
	
	[Header ("Audio Sources")]
	public AudioSource deathSource;
	public AudioSource attackSource;
	public RagdollSwitcher ragdollSwitcher;
	public bool enableRagdoll = false;
	/// <summary>
	/// The ragdoll switch happens at death clip length times this, e.g. a 2 s clip with 0.5
	/// switches after 1 s.
	/// </summary>
	public float ragdollEnableDelayMultiplier = 1f;
	
	// Clip played when an attack begins
    public AudioClip attackBeginClip;
	
	/// <summary>
	/// Cleared in Init so attackBeginClip plays at most once per Init, on the first Provoked that
	/// gets through.
	/// </summary>
	private bool hasPlayedBeginSound = false;
	
	public LayerMask linecastTargetLayer;
	
	// Extra/internal
	private bool isSafe;
	/// <summary>
	/// Set by Stop and cleared only by Reset; while set, the enemy brakes to a halt instead of
	/// moving and does not re-chase in DecreasePlayerHealth.
	/// </summary>
	private bool shouldStop = false;
	/// <summary>
	/// Set on entering a collision with a Water object and cleared on leaving it; it picks swim
	/// clips, the model height during attacks, and sinking on death.
	/// </summary>
	private bool isOnWater = false;
	
	private Rigidbody myRigidbody;
	private Transform myTransform;
	private Transform playerTransform;
	private Vector3 targetDir;
	private Vector3 targetForcedDir;
	/// <summary>
	/// When Init is given a mate, it replaces the player as the chase and attack target; distance
	/// removal and the player's look-at calls are then skipped.
	/// </summary>
	private FamilyMember playerMate;

	/// <summary>
	/// Only trigger enemies set themselves up here; other enemies rely on Reset and Init being
	/// called from outside.
	/// </summary>
	void Start() {
		if(isColliderTriggerEnemy) {
			Reset ();
			Init ();
		}
	}

	void OnDisable() {
		if(isColliderTriggerEnemy) {
			HideMiniMapItem();
		}
	}
	
	void OnDestroy() {
		CancelInvoke();
	}
	
	void OnCollisionEnter(Collision other) {
		if(other.gameObject.CompareTag("BoundaryCollider")) {
			Die (false);
			Remove ();
		} else if(other.gameObject.CompareTag("Water")) {
			isOnWater = true;
			// The swim clip starts only while running and only if it is not already playing, so
			// repeated contacts do not restart it.
			if(!swimAnimName.Equals ("") && state == Constants.EnemyState.kEnemyRunning && !model.GetComponent<Animation>().IsPlaying(swimAnimName)) {
				model.GetComponent<Animation>().CrossFade(swimAnimName);
			}
			// Dead fliers keep Y movement free after Die so they fall; touching water or terrain
			// then freezes them in place.
			if (canFly && state == Constants.EnemyState.kEnemyDead) {
				FreezeAllConstraints();
			}		
		} else if(canFly && other.gameObject.CompareTag("Terrain") && state == Constants.EnemyState.kEnemyDead) {
			FreezeAllConstraints();
		}
	}	
	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.CompareTag("EnemyGeneratorTrigger")) {			
			
			KTPlayer theOtherPlayer = GameController.SharedController().player;
			// The mate check keeps mate-targeting enemies from being provoked or marked unsafe by
			// the generator trigger.
			if(theOtherPlayer.State != Constants.PlayerState.kPlayerDead && extra != Constants.ExtraType.kExtraMate) {
				if(CanProvoke()) {
					Provoked ();
				}
				
				IsSafe = false;				
			}
			
		}
	}
	
	void OnCollisionExit(Collision other) {
		if(other.gameObject.CompareTag("Water")) {			
			if(type == Constants.EnemyType.kEnemyFish || type == Constants.EnemyType.kEnemyCerebus) {
				// Fish and Cerebus turn around on leaving water; the reversed forward is stored
				// once and DoPhysics turns toward it until close enough.
				if(state != Constants.EnemyState.kEnemeyChangingForcedDirection) {
					targetForcedDir = myTransform.forward *-1;
					state = Constants.EnemyState.kEnemeyChangingForcedDirection;
				}
			}
			
			isOnWater = false;
			if(!swimAnimName.Equals ("") && state == Constants.EnemyState.kEnemyRunning && !model.GetComponent<Animation>().IsPlaying(runningAnimName)) {
				model.GetComponent<Animation>().CrossFade(runningAnimName);
			}
		}		
	}
	
	void OnTriggerExit(Collider other) {
		// Leaving the generator area calms non-trigger enemies back to idle through BecomeSafe,
		// which acts only if they are running or attacking.
		if(other.gameObject.CompareTag("EnemyGeneratorTrigger") && !isColliderTriggerEnemy) {
			BecomeSafe();
		}
	}
	
	void Update() {
        if (state == Constants.EnemyState.kEnemyRunning || state == Constants.EnemyState.kEnemyChangingDirection || state == Constants.EnemyState.kEnemyAttacking)
        {

            if (canFly && model != null)
            {
                model.transform.localPosition = Vector3.Lerp(model.transform.localPosition, new Vector3(model.transform.localPosition.x, targetModelYPos, model.transform.localPosition.z), Time.deltaTime * 2);
            }

            if (state == Constants.EnemyState.kEnemyAttacking || state == Constants.EnemyState.kEnemyRunning)
            {
                if (canAttack)
                {
                    // Check for physical attack
                    CheckForAttack();
                }
            }

            // Slope alignment is paused during an attack and while GameController reports that
            // interaction is disabled.
            if (state != Constants.EnemyState.kEnemyAttacking && GameController.SharedController().CanInteract)
            {
                // Rotate on slope
                RotateOnSlope();
            }
        }
    }

    void FixedUpdate ()
	{
		// Do Physics
		DoPhysics ();		
	}
	
	private void SetFlyingModelPos()
	{
		if (canFly && model != null) {
			targetModelYPos = flyingModelYPos;
		}
	}
	
	private void SetGroundedModelPos () {
		if (canFly && model != null) {
			targetModelYPos = normalModelYPos;
		}		
	}   
		
	// Plays a clip on a temporary audio source
    void PlayTempSource (AudioClip clip) {
        AudioSource source = GetAudioSource(clip, Controller.GetSFXValue());
        source.Play ();
        Destroy (source, source.clip.length);
    }
    
    // Adds a configured audio source to this object
    AudioSource GetAudioSource (AudioClip clip, float volume = 0.75f) {
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.playOnAwake = false;
		source.rolloffMode = AudioRolloffMode.Linear;
        source.loop = false;
        source.volume = volume;
        return source;
    }	
	
	/// <summary>
	/// Measures the distance to the target against the attack range. Example: range 10 plus an add
	/// value of 2 gives 12, so the attack starts at 12 or less and is dropped at 24 or more;
	/// between those values this method changes nothing.
	/// </summary>
	private void CheckForAttack() {
		float tempDistance = 0f;
		if(playerMate == null) {
			tempDistance = Vector3.Distance(myTransform.position, playerTransform.position);
		} else {
			tempDistance = Vector3.Distance(myTransform.position, playerMate.transform.position);
		}
		float targetValue = distanceCheckValue + Constants.attackAddValue;
		if(tempDistance <= targetValue) {
			if(state != Constants.EnemyState.kEnemyAttacking) {
				// This setup runs once, on the transition into attacking, not on every frame
				// within range.
				state = Constants.EnemyState.kEnemyAttacking;				
				
				model.GetComponent<Animation>()[attackAnimName].speed = attackAnimSpeed;
				CancelInvoke("ContinueIdleAnimation");
				model.GetComponent<Animation>().CrossFade(attackAnimName);
				if(isOnWater) {
					SetFlyingModelPos ();
				} else {
					SetGroundedModelPos();
				}
				
				// Cancelling first keeps exactly one damage timer running when the attack
				// restarts.
				CancelInvoke("DecreasePlayerHealth");
				CheckForPlayerRotation();
				float attackClipLength = model.GetComponent<Animation>().GetClip(attackAnimName).length;
				// The first tick comes half a clip in and then repeats every half clip, e.g. a 1.2
				// s clip ticks every 0.6 s.
				InvokeRepeating("DecreasePlayerHealth", attackClipLength/2, attackClipLength/2);
				if(attackSource) {
					attackSource.Play();
				}
			}
			if(playerMate == null) {
				targetDir = Vector3.Normalize(playerTransform.position - myTransform.position);
			} else {
				targetDir = Vector3.Normalize(playerMate.transform.position - myTransform.position);
			}
			// Flattening the direction keeps the turn toward the target horizontal.
			targetDir.y = 0f;
			myTransform.forward = Vector3.Slerp(myTransform.forward, targetDir, Time.deltaTime * 2);
		} else if (state == Constants.EnemyState.kEnemyAttacking && tempDistance >= targetValue*2){
			CancelInvoke("DecreasePlayerHealth");
			// Forced provoking returns the enemy to running so it chases the target again.
			Provoked(true);			
		}		
 	}
	
	private void PlayBossSound() {
		if(GetComponent<EnemyBoss>()) {
			GetComponent<EnemyBoss>().PlayBossSound();
		}
	}

	/// <summary>
	/// The look-at calls go to the player only; a mate target is not asked to turn.
	/// </summary>
	private void StopLooking()
	{
		if (playerMate == null) {
			playerTransform.GetComponent<KTPlayer>().StopLookAt(gameObject.GetComponent<Enemy>());
		}
	}

	private void CheckForPlayerRotation()
	{
		if (playerMate == null) {
			KTPlayer playerCtrl = playerTransform.GetComponent<KTPlayer>();
			playerCtrl.MakeLookAt(gameObject.GetComponent<Enemy>());
		}
	}

	/// <summary>
	/// Runs from the repeating timer. At each tick it damages the target if the enemy is still
	/// attacking and in range, goes idle if the target cannot be hurt now, and otherwise chases
	/// again unless stopped.
	/// </summary>
	private void DecreasePlayerHealth() {
		float tempDistance = 0f;
		float targetValue = distanceCheckValue + Constants.attackAddValue;
		if(playerMate == null) {
			tempDistance = Vector3.Distance(myTransform.position, playerTransform.position);
			KTPlayer playerCtrl = playerTransform.GetComponent<KTPlayer>();
			if(state == Constants.EnemyState.kEnemyAttacking && playerCtrl.CanTakeDamage() && tempDistance <= targetValue) {
				// Damage goes through GameController and the player is told separately with
				// TakeDamage so it can react.
				GameController.SharedController().ApplyPlayerDamage(damageValue / 2);
                playerCtrl.TakeDamage();
				CheckForPlayerRotation();
			} else if(!playerCtrl.CanTakeDamage()) {
				BecomeSafe();
			} else if(!shouldStop) {
				Provoked(true);
			}
		} else {
			tempDistance = Vector3.Distance(myTransform.position, playerMate.transform.position);
			if(state == Constants.EnemyState.kEnemyAttacking && playerMate.CanBeAttacked() && tempDistance <= targetValue) {
				playerMate.ApplyDamage();
				CheckForPlayerRotation();
			} else if(!playerMate.CanBeAttacked()) {
				BecomeSafe();
			} else if(!shouldStop) {
				Provoked(true);
			}		
		}	
	}
	
	/// <summary>
	/// Casts a line from the collider center, offset up for small enemies or down otherwise, to
	/// lineCastEnd. Hitting the player, another enemy or terrain other than itself sets
	/// ChangingDirection and spins it about Y at 1000 degrees per second; a clear line returns it
	/// to running.
	/// </summary>
	private void CheckInFront() {
		RaycastHit hit;
		float newYPos = 0f;
		if(isSmall) {			
			// With extents.y 1 the start is 0.5 times the multiplier above the center for small
			// enemies, or 0.5 below it otherwise.
			newYPos = GetComponent<Collider>().bounds.extents.y / 2 * smallColliderMultiplier;
		} else {
			newYPos = -(GetComponent<Collider>().bounds.extents.y / 2);
		}
        bool hitInFront = Physics.Linecast(new Vector3(GetComponent<Collider>().bounds.center.x, GetComponent<Collider>().bounds.center.y + newYPos, GetComponent<Collider>().bounds.center.z), lineCastEnd.position, out hit);
        if (hitInFront) {
			if(hit.transform.CompareTag("Player") || hit.transform.GetComponent<Enemy>() != null || hit.transform.CompareTag("Terrain")) {
				if(hit.transform.gameObject != gameObject) {
					if(state != Constants.EnemyState.kEnemyChangingDirection) {
						state = Constants.EnemyState.kEnemyChangingDirection;
					}
					myTransform.Rotate(Vector3.up * Time.deltaTime * 1000);
				}
			}
		} else if(state == Constants.EnemyState.kEnemyChangingDirection) {
			state = Constants.EnemyState.kEnemyRunning;
		}
	}
	
	/// <summary>
	/// Called every 2 or 5 seconds from Init; a non-trigger enemy more than 300 units from the
	/// player is killed silently and removed, while mate enemies are skipped.
	/// </summary>
	private void CheckForRemoval() {
		float tempDistance = 0f;
		if(playerMate == null) {
			tempDistance = Vector3.Distance(myTransform.position, playerTransform.position);
			if(!isColliderTriggerEnemy && tempDistance > 300) {
				Die (false);
				Remove();
			}
		}
	}
	
	/// <summary>
	/// A negative x in this enemy's local space means the target lies to its left.
	/// </summary>
	private bool isPlayerOnLeft() {
		Vector3 localPos = Vector3.zero;
		if(playerMate == null) {
			localPos = myTransform.InverseTransformPoint(playerTransform.position);
		} else {
			localPos = myTransform.InverseTransformPoint(playerMate.transform.position);
		}
		if (localPos.x < 0f) {
			return true;
		} 
		return false;
	}
	
	/// <summary>
	/// Attackers keep their own facing, while others start off in the same direction the target
	/// faces.
	/// </summary>
	private void CalculateInitialDirection() {
		if(canAttack) {
			targetDir = myTransform.forward;
		} else if(playerMate == null) {
			targetDir = playerTransform.forward;
		} else {
			targetDir = playerMate.transform.forward;			
		}		
	}
	
	/// <summary>
	/// Changes targetDir only when the normalized offset from the target has a vertical part beyond
	/// ±0.02. It then steers sideways away from the target's side, e.g. target on the left gives
	/// local (0.4, y, z), veering right.
	/// </summary>
	private void CalculateMoveDirection() {
		Vector3 relativePoint = Vector3.zero;
		if(playerMate == null) {
			relativePoint = myTransform.position - playerTransform.position;
		} else {
			relativePoint = myTransform.position - playerMate.transform.position;		
		}
		relativePoint.Normalize();
		Vector3 relativeForward = myTransform.InverseTransformDirection(myTransform.forward);
		if(relativePoint.y > 0.02f || relativePoint.y < -0.02f) {
			if(isPlayerOnLeft()) {
				targetDir = myTransform.TransformDirection(new Vector3(0.4f, relativeForward.y, relativeForward.z));
			} else {
				targetDir = myTransform.TransformDirection(new Vector3(-0.4f, relativeForward.y, relativeForward.z));			
			} 
		}
	}
	
	/// <summary>
	/// Called every physics step; only running and forced-direction-change states move anything,
	/// and idle takes neither branch.
	/// </summary>
	private void DoPhysics() {
		
		if(state == Constants.EnemyState.kEnemyRunning || state == Constants.EnemyState.kEnemyIdle) {
			if(state == Constants.EnemyState.kEnemyRunning) {
				if(canAttack) {
					if(playerMate == null) {
						targetDir = Vector3.Normalize(playerTransform.position - myTransform.position);
					} else {
						targetDir = Vector3.Normalize(playerMate.transform.position - myTransform.position);
					}
					targetDir.y = 0;
				} else {	
					// Calculate Direction
					CalculateMoveDirection();
					
				}				
				// Move towards it
				if(!shouldStop) {					
					myTransform.forward = Vector3.Slerp(myTransform.forward, targetDir, Time.fixedDeltaTime * 2);	
					if(canRun) {
						// Keeping the rigidbody's own Y velocity lets gravity and slopes act while
						// the horizontal speed is set directly.
						Vector3 v = myTransform.forward * speed * Time.deltaTime;
						v.y = myRigidbody.velocity.y;
						myRigidbody.velocity = v;						
					}
				} else {
					if(canRun) {						
						// A stopped enemy brakes its horizontal velocity over a few physics steps
						// instead of halting at once.
						myRigidbody.velocity = Vector3.Lerp(myRigidbody.velocity, 
							new Vector3(0, myRigidbody.velocity.y, 0), Time.fixedDeltaTime * 10);
					}
					//Stop if too close already
					if(canAttack) {
						if(!model.GetComponent<Animation>().IsPlaying(attackAnimName)) {
							model.GetComponent<Animation>().CrossFade(attackAnimName);														
						}
					} else {
						if(!model.GetComponent<Animation>().IsPlaying(idleAnimName[0])) {
							model.GetComponent<Animation>().CrossFade(idleAnimName[0]);													
						}					
					}
				}
			}			
		}
		else if(state == Constants.EnemyState.kEnemeyChangingForcedDirection) {
			// Forced turns use a rate five times faster than normal steering and end when the
			// forward and target vectors differ by less than 0.1.
			myTransform.forward = Vector3.Slerp(myTransform.forward, targetForcedDir, Time.fixedDeltaTime * 10);	
			float dist = Vector3.Distance(myTransform.forward, targetForcedDir);
			if(dist < 0.1f) {
				state = Constants.EnemyState.kEnemyRunning;
			}			
		}
	}	

	private void RotateOnSlope ()
	{
		AdjustRotation();
	}

	/// <summary>
	/// Casts down from the collider center for extents.y times 5, or 10 for small enemies. Terrain
	/// or water hits tilt the enemy toward the surface normal; any other hit flattens it to yaw
	/// only; no hit leaves it unchanged.
	/// </summary>
	private void AdjustRotation ()
	{
		RaycastHit hit;
		Ray ray = new Ray(GetComponent<Collider>().bounds.center, -Vector3.up);
		float radiusMultiplier = 5;
		if(isSmall) {
			radiusMultiplier = 10;
		}
		
		if(Physics.Raycast(ray, out hit, GetComponent<Collider>().bounds.extents.y*radiusMultiplier)) {
			if (hit.transform.tag.Equals ("Terrain") || hit.transform.tag.Equals ("Water")) {
				Quaternion rotation = Quaternion.FromToRotation(transform.up, hit.normal) * myTransform.rotation;
				rotation.eulerAngles = new Vector3(rotation.eulerAngles.x, rotation.eulerAngles.y, rotation.eulerAngles.z);
				myTransform.rotation = Quaternion.Lerp(myTransform.rotation, rotation, Time.deltaTime * 10);			
			} else {
				myTransform.localEulerAngles = new Vector3(0f, myTransform.localEulerAngles.y,0f);
			}
		}						
	}

	private void FreezeAllConstraints() {
		myRigidbody.constraints = RigidbodyConstraints.FreezeAll;
	}
	
	/// <summary>
	/// Die(true) comes only from ApplyDamage and adds sound, boss callbacks, an energy refill and
	/// the mate-saved message. Die(false) is a silent kill used before Remove.
	/// </summary>
	private void Die(bool shouldPlaySound) {
		energyBar.gameObject.SetActive(false);
		state = Constants.EnemyState.kEnemyDead;
		myRigidbody.velocity = new Vector3(0f, myRigidbody.velocity.y, 0f);
		// Fliers and drowning enemies keep Y free so they can fall or sink; all others freeze in
		// place.
		if(canFly || (canDrown && isOnWater)) {
			myRigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
		} else {
			myRigidbody.constraints = RigidbodyConstraints.FreezeAll;
		}
		gameObject.layer = LayerMask.NameToLayer(deadEnemyLayerName);
		
		if(shouldPlaySound) {
			if(deathSource) {
				deathSource.Play();
			}
			
			CheckForBossKill();
			CheckForEnemyClanBossKill();
			GameController.SharedController().RefillEnergy ();
			if(playerMate != null) {
				GameController.SharedController().StopSaveTimer();
				GameController.SharedController().ShowMessage("Mate Saved!");
			}
			if(type == Constants.EnemyType.kEnemyFish) {
				myRigidbody.AddForce (Vector3.up * 60, ForceMode.Impulse);					
			}
		}							

		// Check if there's a dying animation;
		if(model.GetComponent<Animation>()[deathAnimName] != null) {
			CancelInvoke("ContinueIdleAnimation");
			model.GetComponent<Animation>().CrossFade(deathAnimName);
			SetGroundedModelPos();
			
			if(enableRagdoll && ragdollSwitcher != null) {
				float clipLength = model.GetComponent<Animation>().GetClip(deathAnimName).length;
				Invoke("EnableRagdoll", clipLength * ragdollEnableDelayMultiplier);			
			}			
		} else if (dieEffect != null) {
			// Making the collider a trigger lets other bodies pass through the corpse while the
			// effect plays.
			GetComponent<Collider>().isTrigger = true;			
			// Deactivating first restarts an effect that is already active.
			if(dieEffect.activeSelf) {
				dieEffect.SetActive(false);
			}
			dieEffect.SetActive(true);
			StartCoroutine(TurnOffRenderer());
		}

		UnRegisterForVolumeEvents();
		// Clearing the tag keeps tag-based lookups from treating the corpse as a live enemy.
		gameObject.tag = "Untagged";
		if(canDrown && isOnWater) {
			GetComponent<BoxCollider>().isTrigger = true;
		}
		
		StopLooking();
		HideMiniMapItem();		
	}
	
	void HideMiniMapItem() {
		if(GetComponent<bl_MiniMapItem>()) {
			GetComponent<bl_MiniMapItem>().DestroyItem(true);
		}		
	}
	
	void CheckForBossKill() {
		if(GetComponent<EnemyBoss>()) {
			GetComponent<EnemyBoss>().Killed();
		}
	}
	
	void CheckForEnemyClanBossKill() {
		if(GetComponent<EnemyClanBoss>()) {
			GetComponent<EnemyClanBoss>().Killed();
		}
	}
	
	/// <summary>
	/// The flags are checked again because this runs after a delay set in Die.
	/// </summary>
	private void EnableRagdoll() {
		if(ragdollSwitcher != null && enableRagdoll) {
			model.GetComponent<Animation>().Stop();
            // The rigidbody is destroyed and the box collider disabled so they do not fight the
            // ragdoll's own physics.
            Destroy(GetComponent<Rigidbody>());
			GetComponent<BoxCollider>().enabled = false;
			ragdollSwitcher.EnableRagdoll(true);	
		}
	}
	
	private void KillEnemyClan(int clanNumber) {
		bool killedAll = Controller.KillEnemyClan(clanNumber);
		if(killedAll) {
			GameController.SharedController().ShowTipText("All Clans have been Defeated!!", 3f);
			GameController.SharedController().soundManager.PlayAllClanBossesDefeatSound();
		} else {
			GameController.SharedController().ShowTipText("Clan Boss Defeated!", 3f);
			GameController.SharedController().soundManager.PlayClanBossDefeatSound();
		}		
	}
	
	/// <summary>
	/// The quarter-second delay leaves the die effect briefly visible before the body disappears.
	/// </summary>
	private IEnumerator TurnOffRenderer() {
		yield return new WaitForSeconds(0.25f);
		if(gameObject.GetComponentInChildren<Renderer>()) {
			gameObject.GetComponentInChildren<Renderer>().enabled = false;
		}
	}
	
	private void UpdateStats() {
		Controller.UpdateKills(typeNumber, 1);
		Controller.UpdateCurrency(rewardValue);
		GameController.SharedController().UpdateData(rewardValue, type, extra);
	}
	
	/// <summary>
	/// Starts the idle chain: clip 0, then ContinueIdleAnimation plays clip 1 after clip 0's
	/// length, then RepeatIdleAnimation comes back here. Each step checks for free or idle, so
	/// leaving those states ends the chain.
	/// </summary>
	private void PlayIdleAnimation() {
		if(state == Constants.EnemyState.kEnemyFree || state == Constants.EnemyState.kEnemyIdle) {
			model.GetComponent<Animation>().CrossFade(idleAnimName[0]);
			SetGroundedModelPos();
			if(idleAnimName.Length > 1) {
				// Cancelling first keeps a second call from scheduling a duplicate chain.
				CancelInvoke("ContinueIdleAnimation");
				float clipLength = model.GetComponent<Animation>()[idleAnimName[0]].length;
				Invoke("ContinueIdleAnimation", clipLength);
			}		
		}		
	}
	
	private void ContinueIdleAnimation() {
		if(state == Constants.EnemyState.kEnemyFree || state == Constants.EnemyState.kEnemyIdle) {
			model.GetComponent<Animation>().CrossFade(idleAnimName[1]);
			SetGroundedModelPos();
			float clipLength = model.GetComponent<Animation>()[idleAnimName[1]].length;
			Invoke("RepeatIdleAnimation", clipLength);
		} 
	}
	
	private void RepeatIdleAnimation() {
		PlayIdleAnimation();
	}
	
	IEnumerator StopBlood() {
		yield return new WaitForSeconds(1);
		bloodEffect.SetActive(false);
	}	
	
	/// <summary>
	/// Only enemies that also carry a PhysicalIdleMovement component roam while idle; the running
	/// clip and flying height are set before movement starts.
	/// </summary>
	private void SetupIdleMovement() {
		if(gameObject.GetComponent<PhysicalIdleMovement>()) {
			model.GetComponent<Animation>().CrossFade(runningAnimName);
			if(canFly) {
				model.transform.localPosition = new Vector3(model.transform.localPosition.x, flyingModelYPos, model.transform.localPosition.z);
			}
			gameObject.GetComponent<PhysicalIdleMovement>().InitMovement();
		}
	}
	
	/// <summary>
	/// canResume is passed through to PhysicalIdleMovement; Provoked passes false and
	/// EnableComponents passes true.
	/// </summary>
	private void StopIdleMovement(bool canResume) {
		if(gameObject.GetComponent<PhysicalIdleMovement>()) {
			if(canFly) {
				model.transform.localPosition = new Vector3(model.transform.localPosition.x, normalModelYPos, model.transform.localPosition.z);
			}
			PlayIdleAnimation();
			gameObject.GetComponent<PhysicalIdleMovement>().StopMovement(canResume);
		}
	}
	
	private void ContinueIdleMovement() {
		if(gameObject.GetComponent<PhysicalIdleMovement>()) {
			if(canFly) {
				model.transform.localPosition = new Vector3(model.transform.localPosition.x, flyingModelYPos, model.transform.localPosition.z);
			}
			model.GetComponent<Animation>().CrossFade(runningAnimName);
			gameObject.GetComponent<PhysicalIdleMovement>().ResumeMovement();
		}
	}
	
	private void StopSpecialEffects() {
		if(gameObject.GetComponent<SpecialEffectEnemy>()) {
			gameObject.GetComponent<SpecialEffectEnemy>().Stop();
		}
	}
	
	// Public Methods
	public void Provoked(bool isForced = false) {
		// Enemy has been disturbed/provoked
		if(state == Constants.EnemyState.kEnemyIdle || (isForced && state != Constants.EnemyState.kEnemyDead)) {
			// EnableComponents only acts in idle, free or forced-direction states, so it must come
			// before state becomes running below; a forced provoke from running or attacking
			// leaves physics as it is.
			StopIdleMovement(false);
			EnableComponents(true);			
			// Lifts the full freeze set by Stop or EnableComponents(false) so the enemy can move,
			// while keeping rotation frozen.
			if(myRigidbody.constraints == RigidbodyConstraints.FreezeAll) {
				myRigidbody.constraints = RigidbodyConstraints.FreezeRotation;
			}
			
			if(attackBeginClip != null && !hasPlayedBeginSound) {
				PlayTempSource(attackBeginClip);
				hasPlayedBeginSound = true;
			}
			
			CalculateInitialDirection();	
			state = Constants.EnemyState.kEnemyRunning;		
			CancelInvoke("ContinueIdleAnimation");
			if(isOnWater && !swimAnimName.Equals ("")) {
				model.GetComponent<Animation>().CrossFade(swimAnimName);
			} else {
				model.GetComponent<Animation>().CrossFade(runningAnimName);
			}
			SetFlyingModelPos();
			PlayBossSound();	
			StopSpecialEffects();
		}		
	}
	
	/// <summary>
	/// Returns the enemy to a free state with full health and caches references for Init.
	/// Non-trigger enemies are deactivated at the end, so they stay hidden until something
	/// activates and initialises them.
	/// </summary>
	public void Reset() {
		if(model == null)
		{
			model = gameObject;
		}
		
		CancelInvoke();
		// The player transform is looked up only once and kept across later resets.
		if(GameController.SharedController().player != null && playerTransform == null)
			playerTransform = GameController.SharedController().player.transform;
		
		gameObject.layer = LayerMask.NameToLayer(originalEnemyLayerName);
		playerMate = null;
		state = Constants.EnemyState.kEnemyFree;
		PlayIdleAnimation();
		health = maxHealth;
		shouldStop = false;
		GetComponent<Collider>().isTrigger = false;
		
		myTransform = transform;
		myRigidbody = GetComponent<Rigidbody>();

		if(enemyRenderer == null) {
			enemyRenderer = GetComponentInChildren<Renderer>();			
		}		
		
		typeNumber = GameController.SharedController().GetEnemyTypeNumber(type);
		model.GetComponent<Animation>()[runningAnimName].speed = runAnimSpeed;
		myRigidbody.constraints = RigidbodyConstraints.FreezeRotation;
		
		float newYPos = 0f;
		if(isSmall) {			
			newYPos = GetComponent<Collider>().bounds.extents.y / 2 * smallColliderMultiplier;
        }
        else {
            newYPos = -(GetComponent<Collider>().bounds.extents.y / 2);
        }
		
		if(gameObject.GetComponentInChildren<Renderer>() && !gameObject.GetComponentInChildren<Renderer>().enabled) {
			gameObject.GetComponentInChildren<Renderer>().enabled = true;
		}
		
        // Aligns the linecast end point with the start height used in CheckInFront.
        lineCastEnd.position = new Vector3(lineCastEnd.position.x, GetComponent<Collider>().bounds.center.y + newYPos, lineCastEnd.position.z);
        if (!isColliderTriggerEnemy) {
			gameObject.SetActive(false);
		}		
	}
	
	/// <summary>
	/// Needs Reset to have run first, because it uses myTransform, myRigidbody and the refilled
	/// health.
	/// </summary>
	public void Init(FamilyMember mate = null) {
		if(model == null)
		{
			model = gameObject;
		}
		
		if(!Constants.canAttack) {
			damageValue = 0;
		}

		if(ragdollSwitcher != null) {
			ragdollSwitcher.EnableRagdoll(false);
		}

		hasPlayedBeginSound = false;
		playerMate = mate;		
		isSafe = true;
		// The tag comes from GameController per enemy type and is cleared again in Die.
		gameObject.tag = GameController.SharedController().GetEnemyTag(type);
		state = Constants.EnemyState.kEnemyIdle;
		energyBar.gameObject.SetActive(true);
		energyBar.SetValueMax(maxHealth);
		energyBar.SetValueCurrent(health);
		EnergyBarToolkit.FilledRendererUGUI cacheFr = energyBar.gameObject.GetComponent<EnergyBarToolkit.FilledRendererUGUI>();		
		cacheFr.spriteBarColor = Color.green;
		gameObject.layer = LayerMask.NameToLayer(originalEnemyLayerName);
		myRigidbody.drag = 0f;	
		if(attackSource) {
			attackSource.volume = Controller.GetSFXValue();
		}
		if(deathSource) {
			deathSource.volume = Controller.GetSFXValue();
		}
		
		if(canDrown) {
			GetComponent<BoxCollider>().isTrigger = false;
		}
		
		bool moveSetup = false;

		if(!isColliderTriggerEnemy) {
			myTransform.eulerAngles = Vector3.zero;
			RaycastHit hit;
			// Places the enemy on the first hit below it on the generator's placement layer. A
			// fish over terrain, a flying monster, rabbit or stag over water, a hit that is
			// neither terrain nor water, or no hit at all makes Die(false) and Remove drop the
			// enemy at once.
			if(Physics.Raycast(myTransform.position, Vector3.down, out hit, Mathf.Infinity, GameController.SharedController().enemyGenerator.enemyPlacementLayer.value)) {
				if(hit.transform.tag.Equals("Terrain") || hit.transform.tag.Equals("Water")) {
					if(type == Constants.EnemyType.kEnemyFish && hit.transform.tag.Equals("Terrain")) {
						// Die sets the dead state, which Remove requires before it deactivates
						// anything.
						Die (false);
						Remove();
					} else {
                        if ((type == Constants.EnemyType.kEnemyFlyingMonster || type == Constants.EnemyType.kEnemyRabbit || type == Constants.EnemyType.kEnemyStag) && hit.transform.tag.Equals("Water"))
                        {
                            Die(false);
                            Remove();
                        } else
                        {
                            myTransform.position = hit.point;
                            Quaternion rotation = Quaternion.FromToRotation(transform.up, hit.normal) * myTransform.rotation;
                            rotation.eulerAngles = new Vector3(rotation.eulerAngles.x, rotation.eulerAngles.y, rotation.eulerAngles.z);
                            // At 50 fps the factor is 0.2, so this applies only a fifth of the
                            // surface tilt during placement.
                            myTransform.rotation = Quaternion.Lerp(myTransform.rotation, rotation, Time.deltaTime * 10);
                            moveSetup = true;
                        }
					}
				} else {
					Die (false);
					Remove();
				}
			} else {
				Die (false);
				Remove();
			}
		} else {
			moveSetup = true;
		}
		
		SetGroundedModelPos();
		
		int timerValue = 5;
		if(canAttack) {
			timerValue = 2;
		}
			
		// Lets a boss component react to already having been killed.
		CheckForBossDisabling();
		InvokeRepeating("CheckForRemoval", timerValue, timerValue);
		// Delayed by 0.2 seconds before subscribing; Die unsubscribes again.
		Invoke("RegisterForVolumeEvents", 0.2f);
		// Runs while state is idle, so it takes effect: the collider is off, the body kinematic
		// and frozen, and the energy bar hidden until provoked.
		EnableComponents(false);
						
		// Idle roaming starts only once the enemy has been placed, or always for trigger enemies.
		if(moveSetup) {
			SetupIdleMovement();
		}		
	}
	
	void CheckForBossDisabling() {
		if(GetComponent<EnemyBoss>()) {
			GetComponent<EnemyBoss>().CheckIfKilled();
		} else if (GetComponent<EnemyClanBoss>()) {
			GetComponent<EnemyClanBoss>().CheckIfKilled();
		}		
	}
	
	void RegisterForVolumeEvents() {
		GameController.SharedController().soundManager.AdjustVolume += HandleAdjustVolume;
	}

	void UnRegisterForVolumeEvents() {
		GameController.SharedController().soundManager.AdjustVolume -= HandleAdjustVolume;
	}
	
	void HandleAdjustVolume (float volume) {
		if(deathSource) {
			deathSource.volume = volume;
		}
		if(attackSource) {
			attackSource.volume = volume;
		}
	}

	/// <summary>
	/// Calms a running or attacking enemy to idle and marks it safe; in other states it does
	/// nothing.
	/// </summary>
	public void BecomeSafe() {
		if(state == Constants.EnemyState.kEnemyRunning || state == Constants.EnemyState.kEnemyAttacking) {
			isSafe = true;
			state = Constants.EnemyState.kEnemyIdle;
			PlayIdleAnimation();
			StopLooking();
		}
	}
	
	/// <summary>
	/// Returns true only on the hit that kills; later calls on a dead enemy change nothing and
	/// return false.
	/// </summary>
	public bool ApplyDamage(int playerDamage) {
		bool isDead = false;
		if(state != Constants.EnemyState.kEnemyDead) {

			health -= playerDamage;
			
			energyBar.SetValueCurrent(health);

			// The float cast avoids integer division. Example: maxHealth 80 and health 20 gives
			// 25, which turns the bar yellow; health 8 gives 10, which turns it red.
			float healthPercent = ((float)health/maxHealth) * 100;			
			int percInt = (int)healthPercent;

			if(health <= 0) {
				//DIE
				UpdateStats();
				
				Die (true);
				
				isDead = true;
			}			
			if(percInt <= 10) {
				EnergyBarToolkit.FilledRendererUGUI cacheFr = energyBar.gameObject.GetComponent<EnergyBarToolkit.FilledRendererUGUI>();
				if(cacheFr.spriteBarColor != Color.red) {
					cacheFr.spriteBarColor = Color.red;
				}
			} else if (percInt <= 30) {
				EnergyBarToolkit.FilledRendererUGUI cacheFr = energyBar.gameObject.GetComponent<EnergyBarToolkit.FilledRendererUGUI>();
				if(cacheFr.spriteBarColor != Color.yellow) {
					cacheFr.spriteBarColor = Color.yellow;
				}
			}
		}
		return isDead;
	}

	public bool Remove() {
		// Living enemies are not removed; callers get false and nothing changes.
		if(state == Constants.EnemyState.kEnemyDead) {
			if(!isColliderTriggerEnemy) {
				GameController.SharedController().ReduceEnemies(gameObject.GetComponent<Enemy>());
			}
			gameObject.SetActive(false);
			return true;
		}	
		return false;
	}	
	
	/// <summary>
	/// Only idle enemies can be provoked, and trigger enemies only when
	/// canColliderTriggerEnemyBeAttacked is set.
	/// </summary>
	public bool CanProvoke() {
		if(state == Constants.EnemyState.kEnemyIdle) {
			if(!isColliderTriggerEnemy || 
				(isColliderTriggerEnemy && canColliderTriggerEnemyBeAttacked)) 
			{
				return true;
			}
		}
		return false;
	}
	
	public bool IsIdle() {
		if(state == Constants.EnemyState.kEnemyIdle) {
			return true;
		}
		return false;
	}
	
	public bool IsFree() {
		if(state == Constants.EnemyState.kEnemyFree) {
			return true;
		}
		return false;
	}	
	
	/// <summary>
	/// Freezes the rigidbody the first time; later calls do nothing until Reset clears shouldStop.
	/// </summary>
	public void Stop() {
		if(!shouldStop) {
			shouldStop = true;	
			myRigidbody.constraints = RigidbodyConstraints.FreezeAll;
		}
	}
	
	/// <summary>
	/// Toggles the collider, physics and energy bar only in idle, free or forced-direction states.
	/// External callers can also pause or resume idle roaming when the enemy is idle.
	/// </summary>
	public void EnableComponents(bool enable, bool isExternal = false) {
		if(state == Constants.EnemyState.kEnemyIdle || state == Constants.EnemyState.kEnemyFree || state == Constants.EnemyState.kEnemeyChangingForcedDirection) {
			GetComponent<BoxCollider>().enabled = enable;
			myRigidbody.isKinematic = !enable;
			energyBar.gameObject.SetActive(enable);
			
			if(!enable) {
				myRigidbody.constraints = RigidbodyConstraints.FreezeAll;
			}
			
			if(state == Constants.EnemyState.kEnemyIdle && isExternal) {
				if(enable) {
					ContinueIdleMovement();
				} else {
					StopIdleMovement(true);
				}
			}			
		}		
	}
	
	/// <summary>
	/// Returns the length of the clip it started so callers can time against it.
	/// </summary>
	public float PlayAttackAnim() {
		if(canRun) {
			if(!string.IsNullOrEmpty(specialAttackName)) {
				model.GetComponent<Animation>().CrossFade(specialAttackName);
				return model.GetComponent<Animation>().GetClip(specialAttackName).length;
			} else {
				model.GetComponent<Animation>().CrossFade(attackAnimName);
				return model.GetComponent<Animation>().GetClip(attackAnimName).length;				
			}
		} else {
			model.GetComponent<Animation>().CrossFade(runningAnimName);
			return model.GetComponent<Animation>().GetClip(runningAnimName).length;			
		}
	}
	
	public void PlayIdleAnim() {
		PlayIdleAnimation();
	}
	
	// Getters & Setters
	public bool IsSafe {
		get {
			return isSafe;
		}
		
		set {
			isSafe = value;
		}
	}
	
	public Constants.EnemyType Type {
		get {
			return type;
		}
	}
	
	public Constants.EnemyState State {
		get {
			return state;
		}
	}
	
	public bool IsVisible {
		get {
			// enemyRenderer is cached in Reset, so this needs Reset to have run first.
			return enemyRenderer.isVisible;
		}
	}
	
	public bool IsHealthZero {
		get {
			if(health <= 0) {
				return true;
			}
			return false;
		}
	}
}
